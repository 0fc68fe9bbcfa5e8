/*
 * Main menu controller. It shows and hides screens, keeps ruby and idol counts stored in
 * PlayerPrefs in step with their labels, and handles buying. It prepares the avatar window for a
 * level and loads that level. OnLevelClick must run before OnAvatarClick, because it stores the
 * scene name that OnAvatarClick loads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class MainmenuView : CommonBehaviour
{
    public GameObject mainScreen;
    public GameObject settingsScreen;
    public GameObject mapScreen;

    public GameObject rubyAddWindow;
    public Text rubyCount;

    public GameObject idolAddWindow;
    public Text idolCount;
    public float idolPrice = 10f;

    public GameObject avatarWindow;
    public Text avatarIdolCount;

    public GameObject debugWindow;

    public Text levelNumber;
    public Animator laraButton;
    public Animator larsButton;

    public GameObject[] stars;

    public AudioClip playClickAudio;

    public Text levelScore;
    public Text levelTime;

    public Button startCutscene;

    public GameObject adPlayer;

    /// <summary>
    /// Scene name stored by OnLevelClick and loaded by OnAvatarClick.
    /// </summary>
    private string selectedLevel = string.Empty;


    private void Start()
    {
        // Seeds the idol count only on first run; later runs keep the saved value.
        if (!PlayerPrefs.HasKey("items.idol"))
            PlayerPrefs.SetInt("items.idol", 5);//Starting amount

        rubyCount.text = PlayerPrefs.GetInt("items.ruby").ToString();
        avatarIdolCount.text = idolCount.text = PlayerPrefs.GetInt("items.idol").ToString();

        // Resets time scale in case a previous scene left the game paused.
        Time.timeScale = 1f;

        debugWindow.SetActive(Application.isEditor || Debug.isDebugBuild);

        // One-shot flag: the map opens if another scene set it to 1, and it is cleared at once so
        // later loads start on the main screen.
        mapScreen.SetActive(1 == (PlayerPrefs.GetInt("map.visible", 0)));
        PlayerPrefs.SetInt("map.visible", 0);
    }


    public virtual void LateUpdate()
    {
        // Refreshed every frame so the labels follow the stored idol count whatever changes it.
        avatarIdolCount.text = idolCount.text = PlayerPrefs.GetInt("items.idol").ToString();
    }


    //Main
    public virtual void OnSettingsClick()
    {
        settingsScreen.SetActive(true);

        PlayOneShot(playClickAudio);
    }

    public virtual void OnFacebookClick()
    {
    }

    public virtual void OnPlayClick()
    {
        rubyCount.text = PlayerPrefs.GetInt("items.ruby").ToString();
        avatarIdolCount.text = idolCount.text = PlayerPrefs.GetInt("items.idol").ToString();
        mapScreen.SetActive(true);

        PlayOneShot(playClickAudio);

        // The intro cutscene plays only on the first Play press; the intro key is set before
        // invoking so it never repeats.
        if (PlayerPrefs.GetInt("intro", 0) == 0)
        {
            PlayerPrefs.SetInt("intro", 1);
            startCutscene.onClick.Invoke();
        }
        else
        {
            startCutscene.GetComponent<LevelTransition>().Show();
        }
    }

    //Second
    public virtual void OnRubyAddClick()
    {
        rubyAddWindow.SetActive(true);
    }

    public virtual void OnRubyBuyClick(int amount)
    {
        PlayerPrefs.SetInt("items.ruby", PlayerPrefs.GetInt("items.ruby") + amount);
        rubyAddWindow.SetActive(false);
        rubyCount.text = PlayerPrefs.GetInt("items.ruby").ToString();
    }

    //Map
    public virtual void OnIdolAddClick()
    {
        idolAddWindow.SetActive(true);
    }

    public virtual void OnIdolBuyClick(int amount)
    {
        // Price in rubies is amount times idolPrice, for example 3 idols at 10 cost 30. Rubies are
        // deducted after truncating to int.
        var price = amount * idolPrice;
        var rubies = PlayerPrefs.GetInt("items.ruby");
        if (rubies >= price)
        {
            PlayerPrefs.SetInt("items.ruby", (int)(PlayerPrefs.GetInt("items.ruby") - price));
            PlayerPrefs.SetInt("items.idol", PlayerPrefs.GetInt("items.idol") + amount);
            rubyCount.text = PlayerPrefs.GetInt("items.ruby").ToString();
            avatarIdolCount.text = idolCount.text = PlayerPrefs.GetInt("items.idol").ToString();
            idolAddWindow.SetActive(false);
        }
        else
            OnRubyAddClick();
    }

    public virtual void OnFreeIdolClick()
    {
        adPlayer.SendMessage("OnAdvertise");
    }

    public virtual void OnLevelClick(string level)
    {
        MainmenuView self = this;
        int starsNumber = Persistance.GetLevelStars(level);
        var creationTime = Persistance.GetLevelTime(level);
        // Splits stored seconds into minutes and seconds; 125.7 gives 2 and 5, shown as 02:05.
        var minutes = Mathf.FloorToInt(creationTime / 60);
        var seconds = Mathf.FloorToInt(creationTime % 60);

        selectedLevel = level;
        levelNumber.text = self.LevelNumberString(selectedLevel);
        levelScore.text = Persistance.GetLevelScore(level).ToString();
        levelTime.text = string.Format("{0:00.}:{1:00.}", minutes, seconds);

        // Shows the first starsNumber star objects and hides the rest.
        for (int i = 0; i < stars.Length; i++)
            stars[i].SetActive(i < starsNumber);

        avatarWindow.SetActive(true);
        // Avatar id 0 highlights the Lara button; any other id highlights Lars.
        if (Persistance.GetAvatar() == 0)
            laraButton.SetTrigger("Active");
        else
            larsButton.SetTrigger("Active");
    }

    public virtual void OnReturnClick(GameObject screen)
    {
        screen.SetActive(false);
    }

    //Level Menu
    public virtual void OnAvatarClick()
    {
        Application.LoadLevel(selectedLevel);
    }

    public virtual void SetCharacter(int id)
    {
        Persistance.SetAvatar(id);
    }

    public virtual void OnGuiExitClick()
    {
        Application.Quit();
    }

    private void OnGuiSound(AudioClip clip)
    {
        PlayOneShot(clip);
    }

    /// <summary>
    /// Takes the text after the first dash, so Level-7 gives 7. A name without a dash gives Err.
    /// </summary>
    private string LevelNumberString(string name)
    {
        var chunks = name.Split("-"[0]);
        var result = "Err";
        if (chunks.Length > 1)
            result = chunks[1];
        return result;
    }
}

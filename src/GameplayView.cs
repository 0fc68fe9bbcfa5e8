/*
 * Drives the in-game HUD: ruby and idol counts read from PlayerPrefs, an averaged fps line, and
 * the pause, death and victory windows. It turns their button clicks into purchases, pause and
 * resume, resurrection or scene loads. Death records an unscaled timestamp that Update counts down
 * against resurrectTimeout; when time runs out, the level reloads and an ad is requested. An open
 * idol window holds that countdown. Victory fills in the time, the bonus and two Counters, and
 * Next either opens the chest game or loads the map scene.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameplayView : MonoBehaviour
{
	public GameplayController controller;
	public Image playerPortrait;

	public Toggle muteToggle;

	public Text rubyCount;
	public TreasureBar treasureBar;

	public GameObject rubyAddWindow;

	public GameObject pauseWindow;
	public GameObject victoryWindow;

	public ChestGame prizeWindow;

	public GameObject resurrectWindow;
	public Text resurrectCost;
	public float resurrectTimeout;
	public Slider resurrectSlider;
	public Image resurrectImage;
	public Text resurrectTimer;

	public Text timeLabel;
	public Text debugInfo;
	public Text timeBonus;
	public Counter levelScore;
	public Counter totalScore;

	public GameObject idolAddWindow;
	public Text idolCount;
	public float idolPrice;

	public GameObject BackgroundMusic;
	public GameObject adPlayer;

	/// <summary>
	/// Taken from the Player-tagged object in Start; read for the resurrect cost and passed as the
	/// object to resurrect.
	/// </summary>
	private MainPlayerFSM playerFsm;
	private Coroutine magicToggleCoroutine;
	private int framecount;
	private float timestamp;
	private float fps;
	private string debugString;
	/// <summary>
	/// Stored in unscaled time so the countdown keeps running while the game is paused.
	/// </summary>
	private float deathTime;

	public GameplayView()
	{
		resurrectTimeout = 3f;
		idolPrice = 10f;
		debugString = string.Empty;
	}

	void Start()
	{
		GameObject mainPlayer = GameObject.FindGameObjectWithTag("Player");
		playerFsm = mainPlayer.GetComponent<MainPlayerFSM>();

		// The toggle reads as muted exactly when the listener volume is zero; OnMuteToggle sets
		// the volume to 0 or 1.
		muteToggle.isOn = AudioListener.volume == 0;
		timestamp = Time.time;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		rubyCount.text = PlayerPrefs.GetInt("items.ruby").ToString();
		idolCount.text = PlayerPrefs.GetInt("items.idol").ToString();
		// Replaces any Inspector value with the object found at this hierarchy path.
		adPlayer = GameObject.Find("GameplayUI/AppodealAdPlayerForIdols");
	}

	void Update()
	{
		// About once a second it shows the average fps. A paused frame, with no deltaTime, adds
		// zero, so the figure reads zero while paused.
		if (Time.time - timestamp > 1)
		{
			debugString = "fps: " + (fps / framecount).ToString("00.0") + " scene: " + Application.loadedLevelName;
			framecount = 0;
			timestamp = Time.time;
			fps = 0;
		}
		else
		{
			framecount++;
			fps += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
		}

		if (resurrectWindow.activeSelf)
		{
			// While the idol purchase window is open, the death time keeps moving forward, so the
			// full resurrectTimeout starts again once it closes.
			if (idolAddWindow.activeSelf)
				deathTime = Time.unscaledTime;
			else
			{
				// Remaining seconds; with a 3 s timeout and 1.2 s elapsed, 1.8 remains and the
				// slider and image show 0.6.
				var timeout = resurrectTimeout - (Time.unscaledTime - deathTime);
				if (timeout < 0)
				{
					resurrectWindow.SetActive(false);
					// Restores normal speed before reloading, since OnPlayerDeath paused the game.
					Time.timeScale = 1;
					Application.LoadLevel(Application.loadedLevel);

					// Showing ad
					adPlayer.SendMessage("OnAdvertise");
				}
				else
				{
					var progress = timeout / resurrectTimeout;
					if (resurrectSlider)
						resurrectSlider.value = progress;
					if (resurrectImage)
						resurrectImage.fillAmount = progress;
					// The ".0" format drops a leading zero, so 1.8 shows as "1.8" and 0.5 shows as
					// ".5".
					resurrectTimer.text = timeout.ToString(".0");
				}
			}			
		}
		debugInfo.text = debugString;
	}

	public virtual void OnCameraHomeClick()
	{
		Camera.main.gameObject.SendMessage("OnCameraHome");
	}
	
	public virtual void OnRubyAddClick()
	{
		if (rubyAddWindow) rubyAddWindow.SetActive(true);
	}

	public virtual void OnRubyBuyClick(int amount)
	{
		PlayerPrefs.SetInt("items.ruby", PlayerPrefs.GetInt("items.ruby") + amount);
		rubyAddWindow.SetActive(false);
		rubyCount.text = PlayerPrefs.GetInt("items.ruby").ToString();
	}

	public virtual void OnIdolAddClick()
	{
		idolAddWindow.SetActive(true);
	}

	public virtual void OnIdolBuyClick(int amount)
	{
		// The price is per idol: buying 3 at 10 needs 30 rubies, and too few opens the ruby window
		// instead of buying.
		float cost = amount * idolPrice;
		int rubies = PlayerPrefs.GetInt("items.ruby");
		if (rubies < cost)
		{
			OnRubyAddClick();
			return;
		}
		// The cast drops any fraction when idolPrice is not a whole number.
		PlayerPrefs.SetInt("items.ruby", (int)(PlayerPrefs.GetInt("items.ruby") - cost));
		PlayerPrefs.SetInt("items.idol", PlayerPrefs.GetInt("items.idol") + amount);
		rubyCount.text = PlayerPrefs.GetInt("items.ruby").ToString();
		idolCount.text = PlayerPrefs.GetInt("items.idol").ToString();
		idolAddWindow.SetActive(false);
	}

	public virtual void OnPauseClick()
	{
		controller.Pause();
		pauseWindow.SetActive(true);
	}

	public virtual void OnCancelClick(GameObject window)
	{
		window.SetActive(false);
	}
	
	public virtual void OnMuteToggle()
	{
		AudioListener.volume = !muteToggle.isOn ? 1 : 0;
	}

	public virtual void OnPlayClick()
	{
		pauseWindow.SetActive(false);
		controller.Resume();
	}

	public virtual void OnRestartClick()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	public virtual void OnResurrectClick()
	{
		// If resurrect returns false, the idol window opens if one exists; otherwise the level
		// restarts at normal speed.
		if (!GameController.sharedInstance().resurrect(playerFsm.gameObject))
		{
			if (idolAddWindow)
				idolAddWindow.SetActive(true);
			else
			{
				resurrectWindow.SetActive(false);
				Time.timeScale = 1;
				Application.LoadLevel(Application.loadedLevel);
			}
		}
		else
		{
			resurrectWindow.SetActive(false);
			controller.Resume();
			// The idol label is read again after a successful resurrect.
			idolCount.text = PlayerPrefs.GetInt("items.idol").ToString();
		}
	}

	public virtual void OnMapClick()
	{
		PlayerPrefs.SetInt("map.visible", 1);
		Application.LoadLevel(0);
	}

	public virtual void OnFreeRubyClick()
	{
	}

	public virtual void OnNextClick()
	{
		// Saved before the chest check; LevelButton compares its id with
		// Persistance.GetLevelCompleted() to animate the paths leading on from this level.
		Persistance.SetLevelCompleted(Application.loadedLevelName);

		// If the chest game opens, the scene stays loaded; otherwise scene 0 loads with
		// map.visible set to 1.
		var isPlayed = prizeWindow.TryPlay();
		if (!isPlayed)
		{
			PlayerPrefs.SetInt("map.visible", 1);
			Application.LoadLevel(0);
		}
	}

	public virtual void OnPlayerSpawned(GameObject player)
	{
		CharacterTexture targetCharacter = player.GetComponent<CharacterTexture>();
		if (targetCharacter && targetCharacter.sprite)
			playerPortrait.overrideSprite = targetCharacter.sprite;
	}

	public virtual void OnPlayerDeath()
	{
		// Set before the window opens, so Update measures the countdown from this moment.
		deathTime = Time.unscaledTime;
		resurrectWindow.SetActive(true);
		resurrectCost.text = playerFsm.resurrectCost.ToString();
		controller.Pause();
	}

	public virtual void OnVictory()
	{
		var time = GameController.sharedInstance().gameTime;
		// Whole minutes and the whole seconds left, so 59.6 s shows as 00:59 and 89 s as 01:29.
		var min = Mathf.FloorToInt(time / 60).ToString("00");
		var sec = Mathf.FloorToInt(time % 60).ToString("00");

		controller.Pause();

		timeLabel.text = min + ":" + sec;
		timeBonus.text = GameController.sharedInstance().timeBonus.ToString();
		levelScore.maxValue = GameController.sharedInstance().levelScore;
		levelScore.targetValue = GameController.sharedInstance().playerScore;
		// The total counter's scale includes the maximum time bonus, so its counting speed is set
		// by the best possible total.
		totalScore.maxValue = GameController.sharedInstance().levelScore + GameController.sharedInstance().score.maxTimeBonus;
		totalScore.targetValue = GameController.sharedInstance().totalScore;
		victoryWindow.SetActive(true);
	}


	public virtual void LoadNextLevel()
	{
		// Unlike NextLevel in GameplayController, this index does not wrap past the last scene.
		var nextLevelIndex = Application.loadedLevel + 1;
		Application.LoadLevel(nextLevelIndex);
	}

	public virtual void TurnOffMusic()
	{
		BackgroundMusic.SetActive(false);
	}


}

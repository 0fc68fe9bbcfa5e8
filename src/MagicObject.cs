/*
 * A magic-usable object. It registers itself with GameController at Start and switches its glow
 * effects on OnMagicGlow. It prices magic from the player's magicCostMp, and on use it plays a
 * sound and sends magicItemActivated to its own components.
 */
using UnityEngine;

[System.Serializable]
public class MagicObject : CommonBehaviour
{
    public int baseCost;
    public GameObject[] glowEffects;
    public AudioClip magicAudio;
    private bool magic;
    public MagicObject()
    {
        baseCost = 1;
    }

    public virtual void Start()
    {
        GameController.sharedInstance().RegisterMagicObject(gameObject);
    }

    public virtual void OnMagicGlow(MagicGlow msg)
    {
        magic = msg.state;

        // The state is stored even while the component is disabled; effects play only while it is
        // enabled.
        if (this.enabled)
            PlayEffects(glowEffects, magic);
    }

    public virtual int CalculateCost()
    {
        int result = 0;
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player)
        {
            MainPlayerFSM playerFSM = player.GetComponent<MainPlayerFSM>();
            if (playerFSM)
                result = Mathf.CeilToInt(playerFSM.magicCostMp * baseCost);
        }

        return result;
    }

    public virtual void UseMagic(bool verbose)
    {
        PlayOneShot(magicAudio);
        // With verbose set, Unity logs an error when no component on this object handles
        // magicItemActivated.
        gameObject.SendMessage("magicItemActivated", verbose ? SendMessageOptions.RequireReceiver : SendMessageOptions.DontRequireReceiver);
    }
}

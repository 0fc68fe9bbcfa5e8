/*
 * Plays the door's slide open and close clips on its Animation component, with optional one-shot
 * sounds. Sounds stay silent until startSoundEffects has been called, and nothing here turns them
 * off again.
 */
using UnityEngine;

[System.Serializable]
public class DoorAnimationController : CommonBehaviour
{
    public float openDoorAnimationSpeed = 7;
    public AudioClip openAudio;
    public AudioClip closeAudio;

    private bool mCanPlaySound;

    public virtual void playOpenDoorAnimation()
    {
        // Without an Animation component nothing happens, and no sound plays either.
        if (animation)
        {
            if (mCanPlaySound)
                audio.PlayOneShot(openAudio);
            // The speed is applied before every play, so a runtime change to
            // openDoorAnimationSpeed takes effect on the next opening.
            animation["Door_slide_open"].speed = openDoorAnimationSpeed;
            animation.Play("Door_slide_open");
        }
    }

    public virtual void playCloseDoorAnimation()
    {
        if (animation)
        {
            if (mCanPlaySound)
                PlayOneShot(closeAudio);
            // The close clip plays once and stops rather than looping.
            animation["Door_slide_close"].wrapMode = WrapMode.Once;
            animation.Play("Door_slide_close");
        }
    }

    /// <summary>
    /// Sets mCanPlaySound, so the door's sounds play only after its start.
    /// </summary>
    public virtual void startSoundEffects()
    {
        mCanPlaySound = true;
    }
}

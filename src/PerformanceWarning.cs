/*
 * Frame-rate indicator on a UI Text. Each frame it eases the label colour toward red, yellow or
 * green by thresholds, or fades it out when the frame rate is good. Blink is a coroutine that
 * toggles the label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class PerformanceWarning : MonoBehaviour
{
    public float green = 55f;
    public float yellow = 40f;
    public float red = 25f;
    public float blink = 0.5f;

    private Text label = null;


    public virtual void Start()
    {
        label = GetComponent<Text>();
    }

    public virtual void Update()
    {
        // Instant frame rate from one frame; at deltaTime 0.03 it is about 33 fps, which falls
        // between red and yellow and gives yellow.
        float fps = 1f / Time.deltaTime;

        if (fps < red)
        {
            // Each frame moves 15% of the way toward the target colour, so changes ease in over
            // several frames.
            label.color = Color.Lerp(label.color, Color.red, 0.15f);
        }
        else if (fps < yellow)
        {
            label.color = Color.Lerp(label.color, Color.yellow, 0.15f);
        }
        else if (fps < green)
        {
            label.color = Color.Lerp(label.color, Color.green, 0.15f);
        }
        else
        {
            // Above the green threshold only alpha is faded, so the label slowly disappears.
            var alpha = Mathf.Lerp(label.color.a, 0f, 0.15f);
            var color = label.color;
            color.a = alpha;
            label.color = color;
        }
    }

    /// <summary>
    /// Has to be started with StartCoroutine; toggles the label every blink seconds while the
    /// application is playing.
    /// </summary>
    public virtual IEnumerator Blink()
    {
        var wait = new WaitForSeconds(blink);
        while (Application.isPlaying)
        {
            yield return wait;
            label.enabled = !label.enabled;
        }
    }

    public virtual void Main()
    {
    }
}

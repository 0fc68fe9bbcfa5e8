/*
 * Score progress bar. Each late update it moves a slider at a set speed toward the player score as
 * a fraction of the level score. It turns on each star toggle once the slider passes that star's
 * threshold, and shows the score as text.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TreasureBar : CommonBehaviour
{
    public Slider slider;
    public Text label;
    public string format = "{0} / {1}";

    public Toggle star1;
    public Toggle star2;
    public Toggle star3;

    public float speed = 0.5f;
    public bool realtime;

    public float scoreNormalized;


    public virtual void LateUpdate()
    {
        TreasureBar self = this;

        // With no level score there is no fraction to compute, so the bar is reset to 0.
        if (GameController.sharedInstance().levelScore > 0)
        {
            var maxScore = 1f * GameController.sharedInstance().levelScore;
            var currentScore = 1f * GameController.sharedInstance().playerScore;
            scoreNormalized = currentScore / maxScore;

            if (slider.value != scoreNormalized)
            {
                // realtime uses unscaled time so the bar still moves when time scale is 0.
                var delta = !realtime ? Time.deltaTime : Time.unscaledDeltaTime;
                // Moves a fixed amount per second; at speed 0.5 and delta 0.02 that is 0.01 per
                // frame.
                slider.value += Mathf.Sign(scoreNormalized - slider.value) * speed * delta;

                // Snaps when within 0.02 so the bar settles on the target instead of stepping
                // around it.
                if (Mathf.Abs(slider.value - scoreNormalized) < 0.02f)
                    slider.value = scoreNormalized;

                // Star toggles update only while the slider is moving.
                self.LateUpdateStar(star1, slider.value, GameController.starScores(0));
                self.LateUpdateStar(star2, slider.value, GameController.starScores(1));
                self.LateUpdateStar(star3, slider.value, GameController.starScores(2));
            }

            // Text follows the animated slider, not the true score, so it counts up with the bar.
            label.text = string.Format(format, Mathf.FloorToInt(slider.value * maxScore), maxScore);
        }
        else
            slider.value = 0f;
    }

    private void LateUpdateStar(Toggle star, float score, float threshold)
    {
        star.isOn = score >= threshold;
    }
}

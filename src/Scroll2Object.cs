/*
 * Smoothly scrolls a ScrollRect so a target element comes into view. ScrollTo sets target
 * normalized positions and clears the completion flags, then Update eases toward them each frame
 * until they are within accuracy. At that point it snaps to the target and stops.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Scroll2Object : MonoBehaviour
{
    public ScrollRect scrollRect = null;
    public float smoothness = 0.2f;
    public float accuracy = 0.001f;

    private float horizontalNormalizedPosition = 0f;
    private float verticalNormalizedPosition = 0f;
    /// <summary>
    /// Start true so Update does nothing until ScrollTo is called.
    /// </summary>
    private bool verticalCompleted = true;
    private bool horizontalCompleted = true;


    public virtual void Update()
    {
        if (!horizontalCompleted)
        {
            // Moves a fixed fraction of the remaining distance each frame, so the motion slows
            // near the target and needs the accuracy snap to finish.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, horizontalNormalizedPosition, smoothness);
            if (Mathf.Abs(scrollRect.horizontalNormalizedPosition - horizontalNormalizedPosition) <= accuracy)
            {
                scrollRect.horizontalNormalizedPosition = horizontalNormalizedPosition;
                horizontalCompleted = true;
            }
        }

        if (!verticalCompleted)
        {
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(scrollRect.verticalNormalizedPosition, verticalNormalizedPosition, smoothness);
            if (Mathf.Abs(scrollRect.verticalNormalizedPosition - verticalNormalizedPosition) <= accuracy)
            {
                scrollRect.verticalNormalizedPosition = verticalNormalizedPosition;
                verticalCompleted = true;
            }
        }
    }

    public virtual void ScrollTo(GameObject target)
    {
        var targetRect = target.GetComponent<RectTransform>();
        var content = scrollRect.content.GetComponent<RectTransform>();

        if (scrollRect.horizontal)
        {
            // Subtracts a fixed 960 offset and clamps at 0. A target at x 1460 in content 5000
            // wide gives 500/5000 = 0.1.
            horizontalNormalizedPosition = Mathf.Max(0, (targetRect.anchoredPosition.x - 960) / content.rect.width);
            horizontalCompleted = false;
        }
        if (scrollRect.vertical)
        {
            // Vertical target is the raw position over content height, without offset or clamping.
            verticalNormalizedPosition = targetRect.anchoredPosition.y / content.rect.height;
            verticalCompleted = false;
        }
    }

    public virtual void Main()
    {
    }
}

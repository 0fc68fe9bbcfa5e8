/*
 * Lays out one numbered button per scene, skipping scene 0, in rows across the canvas. Each label
 * doubles as the scene index that LoadLevel parses back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class SimpleLoader : MonoBehaviour
{
	public Dict x = new Dict ();
	
	public GameObject buttonSample = null;
	
	public virtual void Start()
	{
        Canvas canvas = GetComponent<Canvas>();
        float canvasWidth = canvas.GetComponent<RectTransform>().rect.width;
		Rect sampleRect = buttonSample.GetComponent<RectTransform>().rect;

		// Each step is one and a half sample widths; with a width of 100 the buttons sit at x =
		// 100, 250, 400 and so on.
		float stepX = (0.5f * sampleRect.width) + sampleRect.width;
		float stepY = -(0.5f * sampleRect.height + sampleRect.height);
		Vector2 anchoredPosition = new Vector2 (sampleRect.width, -sampleRect.height);

		if (Application.levelCount > 1)
            for (int i=1; i<Application.levelCount; i++) {
                GameObject gbtn = (GameObject)Instantiate(buttonSample, Vector3.zero, Quaternion.identity);
                RectTransform btn = gbtn.GetComponent<RectTransform>();
                gbtn.transform.SetParent(canvas.transform, false);

                gbtn.GetComponentInChildren<Text>().text = string.Format("{0:00}", i);

                btn.anchoredPosition = anchoredPosition;
                btn.localScale = Vector3.one;

                // When the next x would pass canvasWidth - stepX, the row wraps back to one sample
                // width and moves down by one and a half heights.
                if (anchoredPosition.x < canvasWidth - stepX)
                    anchoredPosition.Set(anchoredPosition.x + stepX, anchoredPosition.y);
                else 
					anchoredPosition.Set(sampleRect.width, anchoredPosition.y  + stepY);
            }
	}

    public virtual void LoadLevel(Button btn)
    {
        // Labels are formatted "{0:00}", so "07" parses back to scene 7.
        Application.LoadLevel(int.Parse(btn.GetComponentInChildren<Text>().text));
    }

}

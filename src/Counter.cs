/*
 * Animates a number label toward targetValue, adding speed × maxValue per second and clamping at
 * the target; with speed 0.1 the count reaches maxValue in about ten seconds.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Counter : CommonBehaviour
{
	public Text targetLabel;
	public string format;
	public float maxValue;
	public float targetValue;
	public float speed;
	public bool realtime;
	private float count;

	public Counter()
	{
		format = "{0:0}";
		speed = 0.1f;
	}

	void OnValidate()
	{
		if (targetLabel == null)
			targetLabel = GetComponent<Text>();
	}

	void Update()
	{
		if (count < targetValue)
		{
			// With realtime set, unscaled time keeps the count moving even while timeScale is
			// zero.
			count += (!realtime ? Time.deltaTime : Time.unscaledDeltaTime) * speed * maxValue;
			if (count > targetValue)
				count = targetValue;

			targetLabel.text = string.Format(format, count);
		}
	}

	void Reset()
	{
		count = 0;
		targetValue = 0;
	}
}

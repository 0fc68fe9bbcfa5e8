/*
 * Keeps a level's score. Begin sums every MoneyItem cost as the maximum. AddScore and AddTime
 * accumulate until Commit freezes them and turns unused time into a bonus.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreController {
	public virtual int levelScore { get { return _levelScore; } }
	public virtual int playerScore { get { return _playerScore; } }
	/// <summary>
	/// With a zero level score this float division gives infinity or NaN.
	/// </summary>
	public virtual float playerScoreNormalized { get { return  1.0f * _playerScore / (1.0f * _levelScore); } }
	public virtual float gameTime { get { return _gameTime; } }
	public virtual int timeBonus { get { return _timeBonus; } }
	public virtual int totalScore { get { return _playerScore + _timeBonus; } }
	public virtual int stars { get { return _stars; } }
	
	public float[] starScores = new float[]{ 0.33f, 0.66f, 0.99f };
	public float levelSeconds = 30.0f;
	public int maxTimeBonus = 100;
	public AnimationCurve bonusOfSeconds = AnimationCurve.Linear(0, 0, 1, 1);

	private bool _complete = false;
	private int _levelScore = 0;
	private int _playerScore = 0;
	private float _gameTime = 0.0f;
	private int _timeBonus = 0;
	private int _stars = 0;

	public virtual void Begin() {
		var moneys = MonoBehaviour.FindObjectsOfType<MoneyItem>();
		foreach(MoneyItem money in moneys) _levelScore += money.cost;
	}

	public virtual void AddScore(int amount) {
		if (_complete) return;
		_playerScore += amount;
		_stars = 0;
		while (_stars < starScores.Length && playerScoreNormalized > starScores[_stars]) ++_stars;
	}
	
	public virtual void AddTime(float seconds) {
		if (_complete) return;
		_gameTime += seconds;
	}

	public virtual void Commit() {
		_complete = true;
		// With 30 level seconds and 12 used, the curve is read at 0.6. The default linear curve
		// and a maximum of 100 then give a bonus of 60.
		_timeBonus = Mathf.RoundToInt(maxTimeBonus * bonusOfSeconds.Evaluate((levelSeconds - gameTime) / levelSeconds));
	}
}

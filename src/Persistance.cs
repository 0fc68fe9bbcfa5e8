/*
 * Reads and writes game progress through PlayerPrefs. Per-level keys join the level name and a
 * suffix, so level "forest" keeps stars under "forest.stars". Stars and score are stored only when
 * they beat the record, and time only when it is shorter. Items and lives are counts that default
 * to one, and removal first checks that enough remain. Setters that store a value call
 * PlayerPrefs.Save at once.
 */
using UnityEngine;

[System.Serializable]
public class Persistance
{
	/// <summary>
	/// Suffixes are appended to a level name, never used alone.
	/// </summary>
	public static string			LevelUnlockedKey	= ".unlocked";
	public static string			LevelStarsKey		= ".stars";
	public static string			LevelPrizeKey		= ".prize";
	public static string			LevelScoreKey		= ".score";
	public static string			LevelTimeKey		= ".time";
	
	/// <summary>
	/// LifeKey shares this prefix, so GetItem("hearts") reads the same pref as GetLife.
	/// </summary>
	public static string			ItemsKey			= "items.";
	public static string			LifeKey				= "items.hearts";
	public static string			AvatarKey			= "runtime.avatar";
	public static string			LevelCompletedKey	= "runtime.completed";

	public static void Clear()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
	
	public static bool GetLevelUnlocked(string level)
	{
		return 0 != PlayerPrefs.GetInt(level + LevelUnlockedKey, 0);
	}

	public static bool SetLevelUnlocked(string level, bool unlocked)
	{
		PlayerPrefs.SetInt(level + LevelUnlockedKey, unlocked ? 1 : 0);
		PlayerPrefs.Save();
		return false;
	}
	
	public static int GetLevelStars(string level)
	{
		// The default of -1 lets a first result of 0 stars beat the missing record and be stored.
		return PlayerPrefs.GetInt(level + LevelStarsKey, -1);
	}

	public static void SetLevelStars(string level, int stars)
	{
		if(stars > Persistance.GetLevelStars(level))
		{
			PlayerPrefs.SetInt(level + LevelStarsKey, stars);
			PlayerPrefs.Save();
		}
	}
	
	public static float GetLevelTime(string level)
	{
		// A missing time reads as 0, which no positive time could beat; SetLevelTime therefore
		// tests HasKey before comparing.
		return PlayerPrefs.GetFloat(level + LevelTimeKey, 0);
	}
	
	public static void SetLevelTime(string level, float seconds)
	{
		// Only a shorter time than the stored one replaces it.
		if(!PlayerPrefs.HasKey(level + LevelTimeKey) || seconds < Persistance.GetLevelTime(level))
		{
			PlayerPrefs.SetFloat(level + LevelTimeKey, seconds);
			PlayerPrefs.Save();
		}
 	}
	
	public static int GetLevelScore(string level)
	{
		// With a default of 0, a first score of 0 or less is never stored.
		return PlayerPrefs.GetInt(level + LevelScoreKey, 0);
	}

	public static void SetLevelScore(string level, int score)
	{
		if(score > Persistance.GetLevelScore(level))
		{
			PlayerPrefs.SetInt(level + LevelScoreKey, score);
			PlayerPrefs.Save();
		}
	}

	public static bool GetLevelPrize(string level)
	{
		return 0 != PlayerPrefs.GetInt(level + LevelPrizeKey, 0);
	}

	public static int SetLevelPrize(string level)
	{
		PlayerPrefs.SetInt(level + LevelPrizeKey, 1);
		PlayerPrefs.Save();
		return 0;
	}

	public static string GetLevelCompleted()
	{
		return PlayerPrefs.GetString(LevelCompletedKey, string.Empty);
	}
	
	public static void SetLevelCompleted(string level)
	{
		PlayerPrefs.SetString(LevelCompletedKey, level);
		PlayerPrefs.Save();
	}
	
	public static void SetLevelCompleted(string level, int stars, int score, float time)
	{
		PlayerPrefs.SetString(LevelCompletedKey, level);
		PlayerPrefs.Save();
	}

	public static int GetAvatar()
	{
		return PlayerPrefs.GetInt(AvatarKey, 0);
	}

	public static void SetAvatar(int avatar)
	{
		PlayerPrefs.SetInt(AvatarKey, avatar);
		PlayerPrefs.Save();
	}
	
	public static void ClearLevelCompleted()
	{
		PlayerPrefs.DeleteKey(LevelCompletedKey);
		PlayerPrefs.Save();
	}

	public static int GetLife()
	{
		// A player with no stored count starts with one life.
		return PlayerPrefs.GetInt(LifeKey, 1);
	}
	
	private static void SetLife(int count)
	{
		PlayerPrefs.SetInt(LifeKey, count);
		PlayerPrefs.Save();
	}

	public static void AddLife(int amount)
	{
		// There is no cap, and a negative amount lowers the count.
		Persistance.SetLife(Persistance.GetLife()+amount);
	}
	
	public static bool HasLife(int amount)
	{
		// An amount of 0 or less is always available.
		return amount <= Persistance.GetLife();
	}
	
	public static bool TryRemoveLife(int amount)
	{
		var result = Persistance.HasLife(amount);
		// With 3 lives, TryRemoveLife(2) stores 1 and returns true, while TryRemoveLife(4) changes
		// nothing and returns false.
		if(result) Persistance.SetLife(Persistance.GetLife()-amount);
		return result;
	}

	public static int GetItem(string item)
	{
		// An item never stored counts as one.
		return PlayerPrefs.GetInt(ItemsKey + item, 1);
	}
	
	private static void SetItem(string item, int count)
	{
		PlayerPrefs.SetInt(ItemsKey + item, count);
		PlayerPrefs.Save();
	}
	
	public static void AddItem(string item, int amount)
	{
		Persistance.SetItem(item, Persistance.GetItem(item)+amount);
	}
	
	public static bool HasItem(string item, int amount)
	{
		return amount <= Persistance.GetItem(item);
	}
	
	public static bool TryRemoveItem(string item, int amount)
	{
		var result = Persistance.HasItem(item, amount);
		if(result) Persistance.SetItem(item, Persistance.GetItem(item)-amount);
		return result;
	}
}

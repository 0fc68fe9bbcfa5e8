/*
 * Periodically shows a gold item at the generator's position. startDisplay spawns one of three
 * resource prefabs at random and sets a deadline lifeTime seconds ahead. Update advances a private
 * clock and, when the deadline passes, destroys the item and reports it hidden to the registered
 * controller. takeItem reports a catch instead. The controller must be registered before any of
 * these are called.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;


[System.Serializable]
public class TileGenerator : MonoBehaviour {

	readonly static string FIRST_ITEM_PATH = "Core/Essentials/GoldItems/GoldItem_1";
	readonly static string SECOND_ITEM_PATH = "Core/Essentials/GoldItems/GoldItem_2";
	readonly static string THIRD_ITEM_PATH = "Core/Essentials/GoldItems/GoldItem_3";
	
	public int number = -1;
	int mLifeTime = 10;
	int mAwakeTime = 2;

	float mStartTime;
	float mCurrentTime;
	bool mDisplayed;
	GameObject mCurrentObject;
	List<string> mPathList;

	TileGeneratorController mController;

	public void Awake()
	{
		mCurrentTime = Time.realtimeSinceStartup;
		// The clock starts at real time since startup and is then advanced by deltaTime in Update;
		// mStartTime is compared against it as a deadline.
		mStartTime = mCurrentTime + awakeTime;
		mPathList = new List<string> ();
		mPathList.Add (FIRST_ITEM_PATH);
		mPathList.Add (SECOND_ITEM_PATH);
		mPathList.Add (THIRD_ITEM_PATH);

		GameObject _debugItem = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		_debugItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_debugItem.transform.position = gameObject.transform.position;
	}

	public void registerController(TileGeneratorController controller)
	{
		mController = controller;
	}

	public void startDisplay()
	{
		// Any item still shown is removed before a new one is spawned, so at most one item exists
		// per generator; the controller counts a removed one as hidden.
		if(mCurrentObject != null)
		{
			mCurrentObject.SetActive(false);
			Destroy(mCurrentObject);
			if (mDisplayed)
				mController.itemHided(this);
		}

		// The integer form of Random.Range excludes the upper bound, so the index is 0, 1 or 2.
		mCurrentObject = Instantiate(Resources.Load(mPathList[Random.Range(0,mPathList.Count)])) as GameObject;
		mCurrentObject.transform.position = gameObject.transform.position;
		mStartTime = mCurrentTime + mLifeTime;
		mDisplayed = true;
	}

	public void Update()
	{
		mCurrentTime += Time.deltaTime;

		if(mDisplayed)
		{
			// Reached only while an item is displayed, so each item is reported hidden at most
			// once by this path.
			if(mStartTime <= mCurrentTime)
			{
				Destroy(mCurrentObject);
				mStartTime = mCurrentTime + mAwakeTime;
				mDisplayed = false;
				mController.itemHided(this);
			}
		}

	}

	public void takeItem()
	{
		// Clearing the flag stops Update from also reporting this item as hidden.
		mDisplayed = false;
		mStartTime = mCurrentTime + mAwakeTime;
		mController.itemCatched(this);
	}

	public object lifeTime
	{
		// The value is unboxed, so it must be a boxed int; any other type throws
		// InvalidCastException.
		set { mLifeTime = (int)value; }
	}

	public int  awakeTime
	{
		get{ return mAwakeTime;}
		set { mAwakeTime = value; }
	}
}

/*
 * Runs the treasure mode outside the main game. It gathers every TileGenerator in the scene,
 * copies its lifeTime and awakeTime into each one, and tells them when to display treasure. Update
 * spawns treasure after each awakeTime delay, either at random while avoiding the last three
 * picks, or by cycling through generator numbers. Generators report back through itemCatched and
 * itemHided. After treasureCount reports, the level is won if the game controller's backpack holds
 * at least treasureCount items, and lost otherwise.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class TileGeneratorController : UnityEngine.MonoBehaviour
{

    public bool randomMode;
    public int lifeTime;
    public int awakeTime;
    public int treasureCount;
    public int itemsOnSceneCount;

    /// <summary>
    /// The three most recent picks, newest at index 0; empty slots match no generator.
    /// </summary>
    private List<TileGenerator> mGeneratorList;
    private TileGenerator[] mLastElements;

    /// <summary>
    /// Earliest time for the next spawn; each spawn, catch or hide moves it awakeTime past
    /// mCurrentTime.
    /// </summary>
    private float mStartTime;
    /// <summary>
    /// Starts from realtimeSinceStartup and then advances by Time.deltaTime each frame.
    /// </summary>
    private float mCurrentTime;
    private bool mDisplayed;
    /// <summary>
    /// Counts catches plus hides; reaching treasureCount ends the level.
    /// </summary>
    private int mCurrentGeneratorIndex;
    private int mCurrentItemsCount;
    /// <summary>
    /// Highest generator number found in Start, starting from 0.
    /// </summary>
    private int mMaxIndex;
    /// <summary>
    /// Starts at -1, so the first indexed spawn matches only a generator numbered -1; the next
    /// attempt, awakeTime later, uses 0.
    /// </summary>
    private int mCurrentIndex;
    /// <summary>
    /// Counts spawn attempts, including ones that display nothing; exposed through currentIndex.
    /// </summary>
    private int mCurrentItem;

    public TileGeneratorController()
    {
        lifeTime = 10;
        awakeTime = 2;
        treasureCount = 10;
        itemsOnSceneCount = 3;
        mGeneratorList = new List<TileGenerator>();
        mLastElements = new TileGenerator[3];
        mCurrentIndex = -1;
    }

	// Use this for initialization
    public virtual void Start()
    {
        // In main game mode the component disables itself, so Update never runs.
        if (GameController.sharedInstance().isMainGameMode)
	        this.enabled = false;
        else
        {
            mCurrentTime = UnityEngine.Time.realtimeSinceStartup;
            mStartTime = mCurrentTime + awakeTime;
            TileGenerator[] generatorList = (TileGenerator[])FindObjectsOfType(typeof(TileGenerator));
            for (int i = 0, length = generatorList.Length; i < length; i++)
            {
                mGeneratorList.Add(generatorList[i]);
                generatorList[i].registerController(this);
                generatorList[i].lifeTime = lifeTime;
                generatorList[i].awakeTime = awakeTime;

                if (generatorList[i].number > mMaxIndex)
                    mMaxIndex = generatorList[i].number;
            }

            // The start time is computed again after registration, so the first spawn comes
            // awakeTime later; e.g. 2 means about 2 seconds after Start.
            mCurrentTime = UnityEngine.Time.realtimeSinceStartup;
            mStartTime = mCurrentTime + awakeTime;
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        mCurrentTime += UnityEngine.Time.deltaTime;

        // Spawns at most one treasure per frame, awakeTime after the last spawn, catch or hide, until
        // itemsOnSceneCount are visible.
        if ((!mDisplayed || mCurrentItemsCount < itemsOnSceneCount) && mStartTime <= mCurrentTime)
        {
            mStartTime = mCurrentTime + awakeTime;
            mDisplayed = true;
            displayTreasure();
        }

        // Checked every frame; once the report count is reached, the win or lose call repeats on
        // each later frame.
        if(validateFinish())
        {
            // E.g. treasureCount 10 with 7 items in the backpack loses the level.
            if (Backpack.getItemsListOfGameObject(GameController.sharedInstance().gameObject).Count >= treasureCount)
            {
                GameController.sharedInstance().winLevel();
            }
            else
            {
                GameController.sharedInstance().loseLevel();
            }
        }
    }

    private bool validateFinish()
    {
        return mCurrentGeneratorIndex >= treasureCount;
    }

    private void displayTreasure()
    {
        mCurrentItem++;

        if (randomMode)
        {
            bool done = false;
            int count = 0;
            while (!done)
            {
                // After more than 50 failed draws the recent-pick memory is cleared, so a scene
                // with three or fewer generators can still find a pick.
                if (count > 50)
                    mLastElements = new TileGenerator[3];

                int rnd = UnityEngine.Random.Range(0, mGeneratorList.Count);
                // An empty generator list ends the loop with no spawn, although mCurrentItem has
                // already been incremented.
                if (mGeneratorList.Count > 0 && checkLastItems(mGeneratorList[rnd]))
                {
                    mGeneratorList[rnd].startDisplay();
                    done = true;
                    mCurrentItemsCount++;
                    pushNewGenerator(mGeneratorList[rnd]);
                }
                else if(mGeneratorList.Count == 0)
                    done = true;

                count++;
            }
        }
        else
            displayIndexedTreasure();
    }

    private void displayIndexedTreasure()
    {
        // Picks at random among the generators numbered mCurrentIndex, then advances the index and
        // wraps to 0 after mMaxIndex; e.g. numbers 0 to 2 cycle 0, 1, 2, 0.
        List<TileGenerator> currentIndexedGenerators = new List<TileGenerator>();

        foreach (TileGenerator generator in mGeneratorList)
        {
            if (generator.number == mCurrentIndex)
            {
                currentIndexedGenerators.Add(generator);
            }
        }

        if (currentIndexedGenerators.Count > 0)
        {
            int rnd = UnityEngine.Random.Range(0, currentIndexedGenerators.Count);
            currentIndexedGenerators[rnd].startDisplay();
            pushNewGenerator(currentIndexedGenerators[rnd]);
            mCurrentItemsCount++;
        }

        mCurrentIndex++;

        if (mCurrentIndex > mMaxIndex)
            mCurrentIndex = 0;
    }

    public virtual void itemCatched(TileGenerator generator)
    {
        // Catch and hide are handled the same way: one fewer item shown, the next spawn delayed by
        // awakeTime, and one more report toward treasureCount.
        mCurrentItemsCount--;
        mDisplayed = false;
        mStartTime = mCurrentTime + awakeTime;
        mCurrentGeneratorIndex++;
    }

    public virtual void itemHided(TileGenerator generator)
    {
        mCurrentItemsCount--;
        mDisplayed = false;
        mStartTime = mCurrentTime + awakeTime;
        mCurrentGeneratorIndex++;
    }

    public virtual void pushNewGenerator(TileGenerator generator)
    {
        // Shifts the recent picks down one slot, dropping the oldest.
        mLastElements[2] = mLastElements[1];
        mLastElements[1] = mLastElements[0];
        mLastElements[0] = generator;
    }

    public virtual bool checkLastItems(TileGenerator lastGenerator)
    {
        // Returns false when the candidate matches any of the three recent picks.
        bool valid = true;
        
        foreach (TileGenerator generator in mLastElements)
        {
            if (lastGenerator == generator)
                valid = false;
        }

        return valid;
    }

    public virtual int currentIndex
    {
        // Returns the spawn attempt count, not mCurrentIndex.
        get { return mCurrentItem; }
    }
}

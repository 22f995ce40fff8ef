/*
 * Runs the game loop, the menus and the saved progress from one scene-wide instance that other
 * scripts reach through Instance. Awake loads the stored values, or seeds them when missing. Start
 * shows the main menu, where SetUnitAvatar calls ChangeSet to pick the template set groups and the
 * unit prefab for the current mode. StartNewGame clears running coroutines, builds a fixed pool of
 * set slots with CreateSets, spawns the unit, ramps currentGameSpeed from a curve and wires input
 * once the unit has appeared. NextSet refills one slot with the next template from GetCurrentSet
 * and moves it ahead by GetTranslateValue, until GameOver's coroutine raises isGameOver; after
 * that it parks slots instead of refilling them. Gifts and rolls share the coin count and the
 * next-gift time, which is kept in days as an OLE Automation date and written back to the stored
 * defaults.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using SA.Android.Notifications;
using System;
public class MainControllerScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so Instance returns null before this object has woken, and a second
    /// instance would replace the first.
    /// </summary>
    private static MainControllerScript _instance;
   
    /// <summary>
    /// These four counters form the cursor of GetCurrentSet: _currentSetsNum picks a group in sets
    /// and _currentSetNum walks inside it. The two lengths are refreshed from the group data on
    /// each call. Group 0 is reached only while the current mode still needs its tutorial.
    /// </summary>
    private int _currentSetNum;                      // Current set position in array
    private int _currentSetsNum;                     // Current sets position in array
    private int _currentSetLength;                   // Maximal size of sets tutorial array
    private int _currentSetsLength;                  // Maximal size of whole generated sets array

    [Header("Sets")]
    public GameObject[] singleSets;              // Single type sets
    public GameObject[] doubleSets;              // Double type sets
    public GameObject[] singleUnits;             // Single boxes
    public GameObject[] doubleUnits;             // Double boxes
    public GameObject[] singleAvatars;           // Single boxes avatars
    public GameObject[] doubleAvatars;           // Double boxes avatars
    public GameObject[] playerModels;            // Player models (avatars)

    [Header("Game Parameters")]
    public Block_Type currentPlayerType = Block_Type.BT_SINGLE;   // Current box type
    public int currentPlayerUnitNum = 0;                   // Current model number
    public float currentGameSpeed = 0;                       // Current game speed 
    public int distanceBetweenSets = 2;                    // Distance between generated sets
    
    [Header("Objects")]
    public GameObject setPrefab;                  // Parent object for sets
    public GameObject border;                     // Object for setting first set position

    public GameObject touchObject;                // Touch screen object (SingleScreen only)
    public GameObject rollMenu;                    // Roll menu object
    public GameObject giftMenu;                    // Gift menu object
    public GameObject mainMenu;                   // Main menu object
    public GameObject gameMenu;                   // Game menu object
    public GameObject selectMenu;                 // Select menu object
    public GameObject failMenu;                   // Fail menu object
    public GameObject pauseScreen;                // Pouse screen object
    public GameObject pauseButton;                // Pouse button object
    public GameObject avatarObject;               // Avatar object
    public GameObject totalScores;                // Total scores object
    public GameObject GiftButton;               // To gift menu object
    public GameObject RollButton;               // To roll menu object
    public GameObject leftTouchObject;
    public GameObject rightTouchObject;


    // Texts
    public TextMeshPro scoreText;                 // Current gane score text
    public TextMeshPro coinsText;                 // Current gane coins text

    public TextMeshPro mainMenuCoinsText;         // Main menu coins text
    public TextMeshPro giftMenuCoinsText;         // Gift menu coins text
    public TextMeshPro rollMenuCoinsText;         // Roll menu coins text

    public TextMeshPro giftButtonText;           // Gift button text
    public TextMeshPro rollButtonText;           // Roll button text

    public TextMeshPro giftCountText;            // Coins gift text

    [HideInInspector]
    public bool isGameOver = false;              // Is game over flag

    /// <summary>
    /// Holds the set slots made by CreateSets, in rising z order. NextSet reuses these objects
    /// rather than creating new ones, and GetTranslateValue relies on their list order to find each
    /// slot's neighbour.
    /// </summary>
    private ArrayList setsArr;                   // Array of generated sets

    public float gameTimeInterval = 60.0f;       // Time for setting up maximal game speed
    private float startGameSpeed = 1.0f;         // Start game speed (game begining)
    public float gameOverGameSpeed = 2.0f;       // Game speed in "full game over" mode

    private GameObject mainUnit = null;          // Main unit (ball, box, ....)
    /// <summary>
    /// Template groups for the current mode, chosen by ChangeSet; while this is null NextSet does
    /// nothing.
    /// </summary>
    private GameObject[] sets = null;            // Current sets array

    /// <summary>
    /// Replaced by ChangeSet with the unit for the current mode and model number, and instantiated
    /// once per game in StartNewGameCoroutine.
    /// </summary>
    [SerializeField]
    private GameObject mainUnitPrefab;           // Prefab for instantiate unit

    public float movementLength = 40.0f;         // Distance for sets movement 

    private int _currentScore = 0;               // Current score value
    private int _totalScore = 0;                 // Total score value
    private bool _newHiScore = false;            // Have new hi score flag
    
    private int _coinsCount = 0;                 // Coins count
    private int _coinsAdded = 0;                 // Coins added after game over

    /// <summary>
    /// Counts the slots refilled in this game. It is reset to 0 when a game starts and shown on
    /// each slot's NumberOfSet label, so the first refilled slot shows 1.
    /// </summary>
    private int _lastGeneratedSet;               // Number of the last generated set

    [SerializeField]
    private int coinsToRollCount = 100;          // Count of coins for free roll

    [SerializeField]
    private int minGift = 30;                    // Min gift count
    [SerializeField]
    private int maxGift = 60;                    // Max gift count

    [SerializeField]
    private double hoursBeforeNextGift = 3;      // Time before new gift
    /// <summary>
    /// OLE Automation dates count days, so one hour is 1/24 of a day; with hoursBeforeNextGift at 3
    /// the gift time moves 0.125 days ahead.
    /// </summary>
    private double ONE_HOUR = (1.0 / 24.0);       // 1 hour constant

    /// <summary>
    /// Stored as an OLE Automation date in days and compared against DateTime.Now.ToOADate().
    /// </summary>
    private double _nextGiftTime = 0;            // Next gift time


    private string androidInterstitialUnitId = "YOUR_ANDROID_INTERSTITIAL_UNIT_ID";
    private string iosInterstitialUnitId = "YOUR_IOS_INTERSTITIAL_UNIT_ID";
   
    public float FaderStartMusicDuration = 5;   // Fader start music duration
    public float FaderOffDuration = 3;          // Fader off duration

    /// <summary>
    /// When true, the gift and roll buttons show and their menus open regardless of the time left
    /// or the coins held.
    /// </summary>
    public bool freeGiftAndRoll = true;         // Debug. Free roll and gift


    private bool _needSingleTutorial = true;       // Need single tutorial flag
    private bool _needDoubleTutorial = true;       // Need double tutorial flag

    private string compactLeaderboardName = "leaderboard_cr";
    private string expandedLeaderboardName = "leaderboard_cr";

    /// <summary>
    /// Current selected set (additional tutorial mode)
    /// </summary>
    private int setId = -1;

    /// <summary>
    /// Gift coin chance between 0 and 1 
    /// </summary>
    [SerializeField]
    public float CoinChance = 0.1f;

    /// <summary>
    /// Return Instance of object
    /// </summary>
    public static MainControllerScript Instance
    {
        get
        {
            return _instance;
        }
    }

    // For all sets in inspector
    //----------------------------------------------
    /// <summary>
    /// Sorting sets
    /// </summary>
    [ContextMenu("Sort Sets by Name")]
    void DoSortSets()
    {
        // Run from the inspector context menu. Each array is ordered by object name. One stored
        // model number indexes the unit and avatar arrays, and Roll indexes playerModels by the
        // model it stores, so sorting changes which entry every stored number refers to.
        System.Array.Sort(singleSets, delegate (GameObject a, GameObject b) {
            return a.name.CompareTo(b.name);
        });
        System.Array.Sort(doubleSets, delegate (GameObject a, GameObject b) {
            return a.name.CompareTo(b.name);
        });

        System.Array.Sort(singleUnits, delegate (GameObject a, GameObject b) {
            return a.name.CompareTo(b.name);
        });
        System.Array.Sort(doubleUnits, delegate (GameObject a, GameObject b) {
            return a.name.CompareTo(b.name);
        });

        System.Array.Sort(singleAvatars, delegate (GameObject a, GameObject b) {
            return a.name.CompareTo(b.name);
        });
        System.Array.Sort(doubleAvatars, delegate (GameObject a, GameObject b) {
            return a.name.CompareTo(b.name);
        });

        System.Array.Sort(playerModels, delegate (GameObject a, GameObject b) {
            return a.name.CompareTo(b.name);
        });
    }

    /// <summary>
    /// ClearArrays
    /// </summary>
    [ContextMenu("Clear Sets")]
    void DoClearSets()
    {
        // Only the unit and avatar arrays are emptied; singleSets, doubleSets and playerModels
        // keep their entries. ChangeSet and SetUnitAvatar index the emptied arrays, so they need
        // entries again before play.
        System.Array.Resize(ref singleUnits, 0);
        System.Array.Resize(ref doubleUnits, 0);

        System.Array.Resize(ref singleAvatars, 0);
        System.Array.Resize(ref doubleAvatars, 0);
    }

    /// <summary>
    /// Set and Get Current Score
    /// </summary>
    public int CurrentScore
    {
        get { return _currentScore; }
        // Every assignment recomputes the hi-score flag, which is true only if the new score is
        // above the total held before the assignment. Example: with a total of 50, setting 51
        // makes the total 51 and the flag true; setting 51 again clears the flag, because 51 is
        // not above 51.
        set
        {
            _currentScore = value;
            _newHiScore = false;
            if (_currentScore>_totalScore)
            {
                _totalScore = _currentScore;
                _newHiScore = true;
            }
        }
    }

    /// <summary>
    /// Set and Get Total Score
    /// </summary>
    public int TotalScore
    {
        get { return _totalScore; }
        set
        {
            // Writes the total directly and leaves the hi-score flag alone; Awake uses this to
            // load the stored best.
            _totalScore = value;
        }
    }

    /// <summary>
    /// Get New Hi Score flag
    /// </summary>
    public bool NewHiScore
    {
        get { return _newHiScore; }
    }

    /// <summary>
    /// Set and Get Coins Count
    /// </summary>
    public int CoinsCount
    {
        get { return _coinsCount; }
        set
        {
            _coinsCount = value;
            // The setter refreshes all four coin labels, so those TextMeshPro fields must be
            // assigned before the first write in Awake. Writing _coinsCount directly, as GetGift
            // and Roll do, leaves the labels as they were until CoinsTimer finishes.
            coinsText.text = mainMenuCoinsText.text = rollMenuCoinsText.text = giftMenuCoinsText.text = _coinsCount.ToString();
        }
    }

    /// <summary>
    /// Set and Get Coins Added
    /// </summary>
    public int CoinsAdded
    {
        get { return _coinsAdded; }
        set { _coinsAdded = value;}
    }

    /// <summary>
    /// Set and Get Next Gift Time
    /// </summary>
    public double NextGiftTime
    {
        get { return _nextGiftTime; }
        set { _nextGiftTime = value; }
    }

    /// <summary>
    /// Time left until the next gift
    /// </summary>
    public double timeToNextGiftTime
    {
        get
        {
            // Both values are in days, so the result is a fraction of a day, for example 0.0625
            // for 1 h 30 min. A gift time already passed gives exactly 0, which the gift checks
            // compare against.
            double timeToNextGift = NextGiftTime - DateTime.Now.ToOADate();
            if (timeToNextGift <= 0) return 0;
            return timeToNextGift;
        }
    }

    /// <summary>
    /// Set and Get Need Single Tutorial
    /// </summary>
    public bool NeedSingleTutorial
    {
        get { return _needSingleTutorial; }
        set { _needSingleTutorial = value; }
    }

    /// <summary>
    /// Set and Get Need Double Tutorial
    /// </summary>
    public bool NeedDoubleTutorial
    {
        get { return _needDoubleTutorial; }
        set { _needDoubleTutorial = value; }
    }

    /// <summary>
    /// Game Speed Factor
    /// </summary>
    public float GameSpeedFactor
    {
        get
        {
            // Guards the division; startGameSpeed is taken from the speed curve at time 0 when a
            // game starts.
            if (startGameSpeed <= 0)
            {
                return 1;
            }

            // Example: a curve start of 1.0 and a current speed of 1.5 give a factor of 1.5; after
            // ToMainMenu sets the speed to 0 the factor is 0.
            return currentGameSpeed / startGameSpeed;
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Instance and the set list are created here, before any Start call and before CreateSets
        // needs the list.
        _instance = this;
        setsArr = new ArrayList();
        ShoppingArray shopArrayInstance = ShoppingArray.Instance;
        shopArrayInstance.GetProductData();
        // Each stored key below follows one pattern. A missing key is written with the current
        // default and marks the store for a single synchronize at the end. A present key is read
        // back with a cast, so the stored type must match: int, double or bool.
        bool needUserDefaultSartParamsSave = false;
        
        ELNETROUserDefaults ELNETRODefaults = ELNETROUserDefaults.standardUserDefaults;

        // Zeroing first makes 0 the value saved when coinsCount has never been stored, and fills
        // the coin labels.
        CoinsCount = 0;

        if (ELNETRODefaults.objectForKey("totalScore") == null)
        {
            needUserDefaultSartParamsSave = true;
            ELNETRODefaults.setObjectForKey("totalScore", TotalScore);
        }
        else
        {
            TotalScore = (int)ELNETRODefaults.objectForKey("totalScore");
         }

        if (ELNETRODefaults.objectForKey("currentModel") == null)
        {
            needUserDefaultSartParamsSave = true;
            ELNETRODefaults.setObjectForKey("currentModel", currentPlayerUnitNum);
        }
        else
        {
            currentPlayerUnitNum = (int)ELNETRODefaults.objectForKey("currentModel");
        }

        if (ELNETRODefaults.objectForKey("currentMode") == null)
        {
            needUserDefaultSartParamsSave = true;
            ELNETRODefaults.setObjectForKey("currentMode", (int)currentPlayerType);
        }
        else
        {
            currentPlayerType = (Block_Type)ELNETRODefaults.objectForKey("currentMode");
        }

        if (ELNETRODefaults.objectForKey("coinsCount") == null)
        {
            needUserDefaultSartParamsSave = true;
            ELNETRODefaults.setObjectForKey("coinsCount", CoinsCount);
        }
        else
        {
            CoinsCount = (int)ELNETRODefaults.objectForKey("coinsCount");
        }

        if (ELNETRODefaults.objectForKey("nextGiftTime") == null)
        {
            needUserDefaultSartParamsSave = true;
            // A first run stores the present moment, so the gift is available at once:
            // timeToNextGiftTime drops to 0 as soon as the clock moves past it.
            NextGiftTime = DateTime.Now.ToOADate();
            ELNETRODefaults.setObjectForKey("nextGiftTime", NextGiftTime);
        }
        else
        {
            NextGiftTime = (double)ELNETRODefaults.objectForKey("nextGiftTime");
        }


        if (ELNETRODefaults.objectForKey("needSingleTutorial") == null)
        {
            needUserDefaultSartParamsSave = true;
            NeedSingleTutorial = true;
            ELNETRODefaults.setObjectForKey("needSingleTutorial", NeedSingleTutorial);
        }
        else
        {
            NeedSingleTutorial = (bool)ELNETRODefaults.objectForKey("needSingleTutorial");
        }

        if (ELNETRODefaults.objectForKey("needDoubleTutorial") == null)
        {
            needUserDefaultSartParamsSave = true;
            NeedDoubleTutorial = true;
            ELNETRODefaults.setObjectForKey("needDoubleTutorial", NeedDoubleTutorial);
        }
        else
        {
            NeedDoubleTutorial = (bool)ELNETRODefaults.objectForKey("needDoubleTutorial");
        }

        // synchronize runs only when at least one default was written above.
        if (needUserDefaultSartParamsSave)
        {
            ELNETRODefaults.synchronize();
        }
    }

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        // Start runs after every Awake, so the fader, colour swapper and sound singletons are
        // reached only from here on.
        FaderScript.Instance.duration = FaderOffDuration;
        GameColorSwapper.Instance.Reset();

        mainMenu.SetActive(true);
        // SetUnitAvatar also runs ChangeSet, which fills sets and mainUnitPrefab before the first
        // game can start.
        SetUnitAvatar();

        InitThirdPartyPlugins();

        SoundsEventsPull.Instance.PublishPlayMusic(MUSICS_LIST.SL_THEME_1, true, FaderStartMusicDuration);
    }

    /// <summary>
    /// Losing focus schedules one local notification for the moment the gift becomes ready.
    /// Regaining focus cancels all pending notifications and refreshes the gift button text.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            // Start timer
            if (timeToNextGiftTime > 0)
            {
                // The day fraction left is read as a time of day, so its Hour and Minute give the
                // hours and minutes remaining.
                int hour = DateTime.FromOADate(timeToNextGiftTime).Hour;
                int min = DateTime.FromOADate(timeToNextGiftTime).Minute;
                                
                // One extra minute covers the seconds dropped by the Minute read. Example: 0.0625
                // days gives hour 1 and minute 30, so 3600 + 31 * 60 = 5460 seconds.
                int timeInSec = (hour * 3600) + ((min + 1) * 60);
                print(timeInSec);
                print(DateTime.FromOADate(timeToNextGiftTime));
                AndroidNotificationBuilder Notification = new AndroidNotificationBuilder(SA_IdFactory.NextId, "Cube Road", "Free Gift", timeInSec);
                Notification.SetVibration(true);
                SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(Notification);
            }
        }
        else
        {
            SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications();

            giftButtonText.text = GetGiftButtonText();

        }
    }



    /// <summary>
    /// The three handlers are subscribed in InitThirdPartyPlugins. The received and failed handlers
    /// both turn touch input back on after ShowRewarAds turned it off, so input returns whether or
    /// not an ad arrives.
    /// </summary>
    void rewardBasedAdReceivedEvent()
    {
        Debug.Log("rewardBasedAdReceivedEvent");
        TouchEventSystem.Instance.Enabled = true;
    }

    void rewardBasedAdFailedEvent(string error)
    {
        Debug.Log("rewardBasedAdFailedEvent: " + error);
        TouchEventSystem.Instance.Enabled = true;
    }

    void rewardBasedAdRewardedUserEvent(string type, float amount)
    {
        Debug.Log("rewardBasedAdRewardedUserEvent. type: " + type + ", amount: " + amount);
    }

    /// <summary>
    /// Purchaise Unit
    /// </summary>
    public void PurchaiseUnit()
    {
        ShoppingArray shopArrayInstance = ShoppingArray.Instance;
        shopArrayInstance.PurchaseModel(1, null);
    }

    /// <summary>
    /// Restore Unit
    /// </summary>
    public void RestoreUnit()
    {
        ShoppingArray shopArrayInstance = ShoppingArray.Instance;
        shopArrayInstance.RestorePurchases(null);
    }

    /// <summary>
    /// Show Rewar Ads
    /// </summary>
    public void ShowRewarAds()
    {
        // Touch input stays off until the AdMob manager reports the ad as received or failed.
        TouchEventSystem.Instance.Enabled = false;
        Prime31.AdMob.requestRewardBasedAd(androidInterstitialUnitId);
    }

    /// <summary>
    /// Called once from Start. No handler added here is removed in this class, so a second call
    /// would subscribe each of them twice.
    /// </summary>
    private void InitThirdPartyPlugins()
    {
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        SA_Singleton<GooglePlayConnection>.Instance.Connect();

        Prime31.AdMobManager.rewardBasedAdReceivedEvent += rewardBasedAdReceivedEvent;
        Prime31.AdMobManager.rewardBasedAdFailedEvent += rewardBasedAdFailedEvent;
        Prime31.AdMobManager.rewardBasedAdRewardedUserEvent += rewardBasedAdRewardedUserEvent;
    }

    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            Debug.Log("Connected!");
        }
        else
        {
            Debug.Log("Cnnection failed with code: " + result.code.ToString());
        }
    }

    /// <summary>
    /// Submits CurrentScore to the board for the current mode and does nothing while not connected
    /// to Google Play. GameOverCoroutine calls it once the game has ended.
    /// </summary>
    private void ReportScores()
    {
        if (SA_Singleton<GooglePlayConnection>.Instance.IsConnected)
        {
            if (currentPlayerType == Block_Type.BT_SINGLE)
            {
                SA_Singleton<GooglePlayManager>.Instance.SubmitScore(compactLeaderboardName, CurrentScore);
            }
            else if (currentPlayerType == Block_Type.BT_DOUBLE)
            {
                SA_Singleton<GooglePlayManager>.Instance.SubmitScore(expandedLeaderboardName, CurrentScore);
            }
        }
    }

    /// <summary>
    /// Show Leaderboard
    /// </summary>
    public void ShowLeaderboard()
    {
        // Opens the board for the current mode only when connected; ChangeUnitType calls it after
        // each mode switch.
        if (SA_Singleton<GooglePlayConnection>.Instance.IsConnected)
        {
            if (currentPlayerType == Block_Type.BT_SINGLE)
            {
                SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoard(compactLeaderboardName);
            }
            else if (currentPlayerType == Block_Type.BT_DOUBLE)
            {
                SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoard(expandedLeaderboardName);
            }
        }
    }

    /// <summary>
    /// Create sets
    /// </summary>
    private void CreateSets()
    {
          // Resets the set cursor and rebuilds the slot pool: the old slots are destroyed and new
          // ones are placed one unit apart in z from the border, at y 0.
          _currentSetNum = 0;

        // Set as not needTutorial
        bool _needTutorial = true;
        // The starting group matches the wrap rule in GetCurrentSet: 0 includes the tutorial
        // group, and 1 skips it.
        if (currentPlayerType == Block_Type.BT_SINGLE)
        {
            _needTutorial = NeedSingleTutorial;
        }
        else if (currentPlayerType == Block_Type.BT_DOUBLE)
        {
            _needTutorial = NeedDoubleTutorial;
        }

        // Set sets parameters
        if (_needTutorial)
        {
            _currentSetsNum = 0;
        }
        else
        {
            _currentSetsNum = 1;
        }

        // Destroy and remove old sets
        foreach (GameObject set in setsArr)
        {
            Destroy(set);
        }
        setsArr.Clear();

        // Create new sets
        int setseCount = (int)movementLength / (distanceBetweenSets + 1) + 1;
        GameObject setTmp;
        Vector3 posTmp = border.transform.position;
        posTmp.y = 0;
        // The cast applies to movementLength before the division. Example: 40 / (2 + 1) is 13 in
        // integer division, plus 1 gives 14 slots at border z + 1 through z + 14.
        for (int i = 0; i < setseCount; i++)
        {
            posTmp.z += 1;
            setTmp = Instantiate(setPrefab);
            setTmp.transform.localScale = Vector3.one;
            setTmp.transform.position = posTmp;
            setsArr.Add(setTmp);
        }

        // Show sets
        foreach (GameObject set in setsArr)
        {
            // Slots are shown only after all of them are placed; each keeps the prefab's contents
            // until NextSet refills it.
            set.SetActive(true);
        }
    }

    /// <summary>
    /// Change Single/Double Set
    /// </summary>
    private void ChangeSet()
    {
        // currentPlayerUnitNum must be a valid index in the unit array of the chosen mode. The
        // mode is stored on every call, so a switch made through ChangeUnitType survives a
        // restart.
        if (currentPlayerType == Block_Type.BT_SINGLE)
        {
            sets = singleSets;
            mainUnitPrefab = singleUnits[currentPlayerUnitNum];
        }
        else if (currentPlayerType == Block_Type.BT_DOUBLE)
        {
            sets = doubleSets;
            mainUnitPrefab = doubleUnits[currentPlayerUnitNum];
        }

        ELNETROUserDefaults ELNETRODefaults = ELNETROUserDefaults.standardUserDefaults;
        ELNETRODefaults.setObjectForKey("currentMode", (int)currentPlayerType);
        ELNETRODefaults.synchronize();
    }

    /// <summary> 
    /// New Game
    /// </summary>
    public void StartNewGame()
    {
        // The menus are hidden at once, and clearing isGameOver lets NextSet refill slots again.
        mainMenu.SetActive(false);
        failMenu.SetActive(false);
        isGameOver = false;
        MainCameraRotator.Instance.ResetRotation();
        // This ends the previous game's speed loop, the endless gift-button timer started by
        // GameOverCoroutine and any running coin count, before the new game coroutine starts.
        StopAllCoroutines();
        StartCoroutine(StartNewGameCoroutine(0.25f));
    }

    /// <summary>
    /// Only swaps the menus; the model choice is stored when FromSelectedMenu runs.
    /// </summary>
    public void ToSelectedMenu()
    {
        mainMenu.SetActive(false);
        selectMenu.SetActive(true);
    }

    public void FromSelectedMenu()
    {
        ELNETROUserDefaults ELNETRODefaults = ELNETROUserDefaults.standardUserDefaults;
        // Stores whatever currentPlayerUnitNum holds at this point; SetUnitAvatar then rebuilds
        // the avatar and runs ChangeSet with that number.
        ELNETRODefaults.setObjectForKey("currentModel", currentPlayerUnitNum);
        ELNETRODefaults.synchronize();
        mainMenu.SetActive(true);
        SetUnitAvatar();
        selectMenu.SetActive(false);
    }

    public void HideTotalScore()
    {
    }
    
    /// <summary> 
    /// Back to main menu
    /// </summary>
    public void ToMainMenu()
    {
        // A speed of 0 makes GameSpeedFactor 0 while the menus are up. SetEnabledAllGroups is then
        // called on the touch system, after GetGift and Roll subtracted from EnabledGroups.
        currentGameSpeed = 0;

        TouchEventSystem.Instance.SetEnabledAllGroups();
        MainCameraRotator.Instance.ResetRotation();

        failMenu.SetActive(false);
        gameMenu.SetActive(false);
        giftMenu.SetActive(false);
        rollMenu.SetActive(false);
        mainMenu.SetActive(true);
        SetUnitAvatar();

        GameColorSwapper.Instance.Reset();

        SoundsEventsPull.Instance.PublishPlayMusic(MUSICS_LIST.SL_THEME_1, true, FaderStartMusicDuration);

    } 

    /// <summary> 
    /// Set Unit avatar (mode)
    /// </summary>
    public void SetUnitAvatar()
    {
        // Expects avatarObject to hold at least one child. Destroy takes effect at the end of the
        // frame, so for that frame the new model sits beside the old one, and it becomes child 0
        // afterwards.
        GameObject prevModel = avatarObject.transform.GetChild(0).gameObject;

        Destroy(prevModel);

        if (currentPlayerType == Block_Type.BT_SINGLE)
        {
            prevModel = Instantiate(singleAvatars[currentPlayerUnitNum]);
        }
        else if (currentPlayerType == Block_Type.BT_DOUBLE)
        {
            prevModel = Instantiate(doubleAvatars[currentPlayerUnitNum]);
        }

        // Unlike ChangeUnitType, this does not carry over the old model's pose: the local position
        // and rotation are reset to the parent's.
        prevModel.name = "Model_Scaled";

        prevModel.transform.SetParent(avatarObject.transform);
        prevModel.transform.localPosition = Vector3.zero;
        prevModel.transform.localRotation = Quaternion.Euler(Vector3.zero);
        ChangeSet();
    }

    /// <summary> 
    /// Change Unit avatar (mode)
    /// </summary>
    public void ChangeUnitType()
    {
        // Flips between the single and double modes and puts the old avatar's local position,
        // rotation and scale on the new model. After ChangeSet stores the new mode, the
        // leaderboard for that mode is opened when connected.
        GameObject prevModel = avatarObject.transform.GetChild(0).gameObject;
        Vector3 pos = prevModel.transform.localPosition;
        Vector3 scale = prevModel.transform.localScale;
        Vector3 angles = prevModel.transform.localRotation.eulerAngles; 
        Destroy(prevModel);

        if (currentPlayerType == Block_Type.BT_SINGLE)
        {
            currentPlayerType = Block_Type.BT_DOUBLE;
            prevModel = Instantiate(doubleAvatars[currentPlayerUnitNum]);
        }
        else if (currentPlayerType == Block_Type.BT_DOUBLE)
        {
            currentPlayerType = Block_Type.BT_SINGLE;
            prevModel = Instantiate(singleAvatars[currentPlayerUnitNum]);
        }

        prevModel.name = "Model_Scaled";

        prevModel.transform.SetParent(avatarObject.transform);
        
        prevModel.transform.localScale = scale;
        prevModel.transform.localRotation = Quaternion.Euler(angles);
        prevModel.transform.localPosition = pos;

        ChangeSet();
        ShowLeaderboard();
    }

    /// <summary> 
    /// Start Game Coroutine
    /// </summary>
    private IEnumerator StartNewGameCoroutine(float value)
    {
        //start
        currentGameSpeed = GlobalCurvesSet.Instance.GameSpeedCurve.Evaluate(0);

        GameColorSwapper.Instance.Beginning(true);

        // value is the first pause in seconds, 0.25 from StartNewGame. The speed taken from the
        // curve at time 0 is already set during this pause.
        yield return new WaitForSeconds(value);
        // Show game window
        gameMenu.SetActive(true);

        SoundsEventsPull.Instance.PublishPlayMusic(MUSICS_LIST.SL_THEME_1, true, FaderStartMusicDuration);


        // Set zero score
        CurrentScore = 0;

        // Numbering restarts for this game. setId -1 lets the first random pick in GetCurrentSet
        // be any set, and setting CurrentScore to 0 above also cleared the hi-score flag.
        _lastGeneratedSet = 0;

        setId = -1;

        coinsText.text = CoinsCount.ToString();

        CoinsAdded = 0;

        // Create new sets
        CreateSets();

        // One second separates building the slots from spawning the unit.
        yield return new WaitForSeconds(1);
        // Create and initializa new unit
        mainUnit = Instantiate(mainUnitPrefab);
        mainUnit.transform.localScale = Vector3.one;

        // Both coroutines are stopped by the next StartNewGame; the speed loop also ends by itself
        // once isGameOver is set.
        StartCoroutine(GameTimeController());
        StartCoroutine(SetTouchListener());
    }

    /// <summary>
    /// Input is hooked up only after the unit's emerging time, so taps during its appearance reach
    /// none of the listeners added here. GameOver removes every listener, so each game adds exactly
    /// one pair.
    /// </summary>
    private IEnumerator SetTouchListener()
    {
        float delay = mainUnit.GetComponent<MainUnitController>().mainUnitEmergingTime;

        yield return new WaitForSeconds(delay);
        touchObject.GetComponent<OnKeyboardScript>().OnLeft.AddListener(mainUnit.GetComponent<BoxScript>().leftT);
        touchObject.GetComponent<OnKeyboardScript>().OnRight.AddListener(mainUnit.GetComponent<BoxScript>().rightT);
        
        leftTouchObject.GetComponent<OnTouchScript>().OnMouseDown.AddListener(mainUnit.GetComponent<BoxScript>().leftT);
        rightTouchObject.GetComponent<OnTouchScript>().OnMouseDown.AddListener(mainUnit.GetComponent<BoxScript>().rightT);
    }


    /// <summary>
    /// Samples the speed curve every half second of scaled time while isGameOver is false. Curve
    /// time is the elapsed seconds divided by gameTimeInterval: with 60 s, 30 s into the game gives
    /// 0.5, and the value at 1 is reached at 60 s.
    /// </summary>
    private IEnumerator GameTimeController()
    {
        //start
        float gameStart = Time.timeSinceLevelLoad;
        float currGameT = 0.0f;
        float currentGameTime = 0.0f;

        // startGameSpeed is the baseline that GameSpeedFactor divides by.
        startGameSpeed = GlobalCurvesSet.Instance.GameSpeedCurve.Evaluate(0);

        // A zero interval is replaced by 1 in the field itself, so the division below never
        // divides by zero.
        if (gameTimeInterval == 0f) gameTimeInterval = 1;

        while (!isGameOver)
        {
            // timeSinceLevelLoad follows Time.timeScale, so a pause made by GamePause also freezes
            // the ramp.
            currentGameTime = Time.timeSinceLevelLoad - gameStart;
            currGameT = ((currentGameTime) / gameTimeInterval);
            currentGameSpeed  = GlobalCurvesSet.Instance.GameSpeedCurve.Evaluate(currGameT);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>Hard game over. Show failMenu</summary>
    public void GameOver()
    {
        // Input is unhooked at once, so the unit takes no more moves during the 1.5 s before the
        // coroutine ends the game.
        touchObject.GetComponent<OnKeyboardScript>().OnLeft.RemoveAllListeners();
        touchObject.GetComponent<OnKeyboardScript>().OnRight.RemoveAllListeners();

        leftTouchObject.GetComponent<OnTouchScript>().OnMouseDown.RemoveAllListeners();
        rightTouchObject.GetComponent<OnTouchScript>().OnMouseDown.RemoveAllListeners();

        // TotalScore already holds any new best through the CurrentScore setter, so saving it here
        // keeps a hi score.
        ELNETROUserDefaults ELNETRODefaults = ELNETROUserDefaults.standardUserDefaults;
        ELNETRODefaults.setObjectForKey("totalScore", TotalScore);
        ELNETRODefaults.setObjectForKey("coinsCount", CoinsCount);
        ELNETRODefaults.synchronize();
        
        StartCoroutine(GameOverCoroutine());

    }

    /// <summary> 
    /// Game Over Coroutine
    /// </summary>
    private IEnumerator GameOverCoroutine()
    {
        // isGameOver is raised only after 1.5 s. From then on GameTimeController exits, and
        // NextSet parks each slot it is given instead of refilling it.
        yield return new WaitForSeconds(1.5f);
        isGameOver = true;
        gameMenu.SetActive(false);

        // ScoresMovement receives the results first and then starts moving from the point just
        // past the farthest active slot.
        totalScores.GetComponent<ScoresMovement>().SetParams(TotalScore, CurrentScore, NewHiScore, CoinsCount, CoinsAdded);

        totalScores.GetComponent<ScoresMovement>().StartMovement(GetPositionOfLastSet(), Vector3.zero, gameOverGameSpeed);
        Destroy(mainUnit);

        ReportScores();
        
        yield return new WaitForSeconds(1);

        // The roll button shows with at least coinsToRollCount coins or while freeGiftAndRoll is
        // set. Example: with 100 needed and 70 held, the label reads "30 COINS TO ROLL BOX" and
        // the button is hidden.
        rollButtonText.text = GetRollButtonText();
        if (CoinsCount >= coinsToRollCount || freeGiftAndRoll)
        {
            RollButton.SetActive(true);
        }
        else
        {
            RollButton.SetActive(false);
        }

        // The gift timer runs until StopAllCoroutines in the next StartNewGame. It starts before
        // the fail menu appears, so the gift button is already refreshed when the menu shows.
        StartCoroutine(TimerForNextGiftCoroutine());
        failMenu.SetActive(true);
    }

    /// <summary> 
    /// Timer For Next Gift Coroutine
    /// </summary>
    private IEnumerator TimerForNextGiftCoroutine()
    {
        // Refreshes the gift button's text and visibility once every 60 seconds.
        while (true)
        {
            giftButtonText.text = GetGiftButtonText();
            if ((timeToNextGiftTime == 0) || freeGiftAndRoll)
            {
                GiftButton.SetActive(true);
            }
            else
            {
                GiftButton.SetActive(false);
            }
            yield return new WaitForSeconds(60);
        }
    }

    // GAME FUNCTIONS
    #region GAME FUNCTIONS

    /// <summary> 
    /// Game Pause
    /// </summary>
    public void GamePause()
    {
        // Decides on the exact timeScale value: anything other than 1, including 0, resumes at 1
        // and unmutes the sound.
        if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
            pauseScreen.SetActive(true);
            pauseButton.SetActive(false);
            SoundsEventsPull.Instance.PublishMuteSound(true);

        }
        else
        {
            Time.timeScale = 1;
            pauseScreen.SetActive(false);
            pauseButton.SetActive(true);
            SoundsEventsPull.Instance.PublishMuteSound(false);
        }
    }

    /// <summary>
    /// Get Position Of Last Set
    /// </summary>
    public Vector3 GetPositionOfLastSet()
    {
        // The search starts at z 0, so slots at negative z never count, and one gap is added at
        // the end. Example: active slots at z 5 and 12 with distanceBetweenSets 2 give (0, 0, 14).
        Vector3 retPos = Vector3.zero;

        foreach (GameObject set in setsArr)
        {
            if (set.activeSelf)
            {
                if (set.transform.position.z > retPos.z)
                {
                    retPos.z = set.transform.position.z;
                }
            }
         }

        retPos.z += distanceBetweenSets;

        return retPos;
    }

    /// <summary>
    /// Get Translate Value For Sets Moving
    /// </summary>
    private float GetTranslateValue(GameObject currentSet)
    {
        // Finds the slot before currentSet in setsArr, wrapping from index 0 to the last one. It
        // returns how far currentSet must move to sit just past that neighbour: the z gap, plus
        // the neighbour's depth, plus distanceBetweenSets. A slot not in the list, or a neighbour
        // with depth -1, moves movementLength instead.
        int currentIndx = setsArr.IndexOf(currentSet);
        if (currentIndx == -1) return movementLength;

        currentIndx -= 1;
        if (currentIndx < 0) currentIndx = setsArr.Count - 1;
        GameObject nextSet = setsArr[currentIndx] as GameObject;

        float setDepth = nextSet.GetComponent<SetParams>().setDepth;
        if (setDepth == -1) return movementLength;

        // Example: a neighbour at z 10, this slot at z -5, a depth of 3 and a gap of 2 give 15 + 3
        // + 2 = 20, moving the slot to z 15 when its forward axis is world +z.
        return (nextSet.transform.position.z - currentSet.transform.position.z) + setDepth + distanceBetweenSets;
    }

    /// <summary> 
    /// Get Current Set
    /// </summary>
    private GameObject GetCurrentSet()
    {
        // Returns the next template and advances the cursor. A random group yields CycleCount
        // random picks before moving on; any other group yields each of its entries in order.
        _currentSetsLength = sets.Length;
        GameObject currentSets = sets[_currentSetsNum];
        GameObject currentSet;

        SetsParams setsParams = currentSets.GetComponent<SetsParams>();

        int currSetPos = 0;

        if (setsParams.Random)
        {
            _currentSetLength = setsParams.CycleCount;
            currSetPos = UnityEngine.Random.Range(0, setsParams.setsArray.Length);

            // id packs the group and the position so that the next pick can be compared with the
            // last one. Example: group 1, position 3 gives 1024 + 3 = 1027.
            int id = (512 << _currentSetsNum) + currSetPos;

            // A group of one member repeats it.
            while (setId == id && setsParams.setsArray.Length > 1)
            {
                currSetPos = UnityEngine.Random.Range(0, setsParams.setsArray.Length);
                id = (512 << _currentSetsNum) + currSetPos;
            }

            setId = id;
        }
        else
        {
            _currentSetLength = setsParams.setsArray.Length;
            currSetPos = _currentSetNum;
            // Ordered picks clear setId, so the next random group may start with any set.
            setId = -1;
        }

        currentSet = setsParams.setsArray[currSetPos];

        // needChangeColor is written on the template object and NextSet copies it to the slot; it
        // ends up true only on the pick that finishes a group.
        currentSet.GetComponent<SetParams>().needChangeColor = false;
	
        _currentSetNum++;
        if (_currentSetNum >= _currentSetLength)
        {
            _currentSetNum = 0;
            _currentSetsNum++;
            currentSet.GetComponent<SetParams>().needChangeColor = true;
        }
        // Past the last group the cursor wraps to 0 if the mode still needs its tutorial, or to 1
        // otherwise, as in CreateSets.
        if (_currentSetsNum >= _currentSetsLength)
        {
            // Set as not needTutorial
            bool _needTutorial = true;
            if (currentPlayerType == Block_Type.BT_SINGLE)
            {
                _needTutorial = NeedSingleTutorial;
            }
            else if (currentPlayerType == Block_Type.BT_DOUBLE)
            {
                _needTutorial = NeedDoubleTutorial;
            }

            // Set sets parameters
            if (_needTutorial)
            {
                _currentSetsNum = 0;
            }
            else
            {
                _currentSetsNum = 1;
            }
        }
        
         return currentSet;
    }

    /// <summary>
    /// Next Set Generation
    /// </summary>
    public void NextSet(GameObject currGO)
    {
        // The cases are checked in order. A null slot is ignored. After game over, the slot moves
        // movementLength along its forward axis and is hidden. With no template groups nothing
        // happens. Otherwise the slot's children are reset and it takes on the next template's
        // layout.
        if (currGO == null) return;

        if (isGameOver)
        {
            currGO.transform.Translate(Vector3.forward * movementLength);
            currGO.SetActive(false);
            return;
        }

        if (sets == null) return;

        _lastGeneratedSet++;

        GameObject currentSet = GetCurrentSet();

        if (currentSet != null)
        {
            for (int i = 0; i < currGO.transform.childCount; i++)
            {
                GameObject childTmp = currGO.transform.GetChild(i).gameObject;
                // Children whose first two name characters compare between "00" and "99" must
                // carry all three animation scripts; those scripts are turned off before every
                // child is hidden.
                if ((String.Compare(childTmp.name.Substring(0, 2), "00") >= 0) && (String.Compare(childTmp.name.Substring(0, 2), "99") <= 0))
                {
                    childTmp.GetComponent<MoveAnimationScript>().enabled = false;
                    childTmp.GetComponent<RotateAnimationScript>().enabled = false;
                    childTmp.GetComponent<PendulumAnimationScript>().enabled = false;
                }
                childTmp.SetActive(false);
            }

            float setDepth = currentSet.GetComponent<SetParams>().setDepth;
            bool needChangeColor = currentSet.GetComponent<SetParams>().needChangeColor;
            bool lastTutorialSet = currentSet.GetComponent<SetParams>().lastTutorialSet;

            // Depth, colour flag and tutorial marker are copied onto the slot, so
            // GetTranslateValue reads the depth from the slot and not from the template.
            currGO.GetComponent<SetParams>().setDepth = setDepth;
            currGO.GetComponent<SetParams>().needChangeColor = needChangeColor;
            currGO.GetComponent<SetParams>().lastTutorialSet = lastTutorialSet;

            Vector3 colsize = currGO.GetComponent<BoxCollider>().size;
            Vector3 colcenter = currGO.GetComponent<BoxCollider>().center;
            colsize.z = setDepth;
            // The collider spans the set's depth, starting half a unit behind the slot's origin.
            // Example: a depth of 4 gives size z 4 and center z 1.5, covering -0.5 to 3.5.
            colcenter.z = (setDepth / 2) - 0.5f;
            currGO.GetComponent<BoxCollider>().size = colsize;
            currGO.GetComponent<BoxCollider>().center = colcenter;

            // Number of set activation
            GameObject setNum = currGO.transform.Find("NumberOfSet").gameObject;
            // The slot must have a child named NumberOfSet; it shows _lastGeneratedSet.
            setNum.SetActive(true);
            setNum.GetComponent<TextMeshPro>().text = _lastGeneratedSet.ToString();

            // Only children active in the template are used. Each is matched by name to a child of
            // the slot, which takes the template child's local pose, has its coin re-enabled,
            // takes every animation the template has enabled, and is then shown. Template children
            // with no slot child of the same name are skipped.
            for (int i = 0; i < currentSet.transform.childCount; i++)
            {
                GameObject childTmp = currentSet.transform.GetChild(i).gameObject;
                if (childTmp.activeSelf)
                {
                    Transform objTmp = currGO.transform.Find(childTmp.name);

                    if (objTmp != null)
                    {
                        objTmp.localPosition = childTmp.transform.localPosition;
                        objTmp.localRotation = childTmp.transform.localRotation;

                        if (objTmp.GetComponent<EnabledCoinScript>() != null)
                        {
                            objTmp.GetComponent<EnabledCoinScript>().EnabledCoin = true;
                        }

                        MoveAnimationScript objMove = childTmp.GetComponent<MoveAnimationScript>();
                        RotateAnimationScript objRotate = childTmp.GetComponent<RotateAnimationScript>();
                        PendulumAnimationScript objPendulum = childTmp.GetComponent<PendulumAnimationScript>();

                        if (objMove != null)
                        {
                            if (objMove.enabled)
                            {
                                // Parameters are copied before the script is enabled, so a reused
                                // slot does not keep an earlier template's motion.
                                objTmp.GetComponent<MoveAnimationScript>().SetScriptParams(objMove.GetScriptParams());
                                objTmp.GetComponent<MoveAnimationScript>().enabled = true;
                            }
                        }

                        if (objRotate != null)
                        {
                            if (objRotate.enabled)
                            {
                                objTmp.GetComponent<RotateAnimationScript>().SetScriptParams(objRotate.GetScriptParams());
                                objTmp.GetComponent<RotateAnimationScript>().enabled = true;
                            }
                        }

                        if (objPendulum != null)
                        {
                            if (objPendulum.enabled)
                            {
                                objTmp.GetComponent<PendulumAnimationScript>().SetScriptParams(objPendulum.GetScriptParams());
                                objTmp.GetComponent<PendulumAnimationScript>().enabled = true;
                            }
                        }

                        objTmp.gameObject.SetActive(true);
                    }
                }
            }

            // The move is computed after the refill, from the neighbour's position and depth.
            currGO.transform.Translate(Vector3.forward * GetTranslateValue(currGO));
        }
    }

    /// <summary> 
    /// Get Gift Button Text
    /// </summary>
    public string GetGiftButtonText()
    {
        // Builds the label from the day fraction left, read as a time of day: "FREE GIFT" at 0,
        // minutes only below one hour, otherwise hours.
        string retVal = string.Empty;

        if (timeToNextGiftTime == 0)
        {
            retVal = "FREE GIFT";
        }
        else
        {
            int Hour = DateTime.FromOADate(timeToNextGiftTime).Hour;
            int Min = DateTime.FromOADate(timeToNextGiftTime).Minute;

            // Hours round up from 30 minutes. Examples: 1 h 40 min gives "2 HOURS TO GET GIFT", 1
            // h 10 min gives "1 HOUR TO GET GIFT", 0 h 45 min gives "45 MINUTES TO GET GIFT", and
            // 0 h 1 min gives "A MINUTE TO GET GIFT".
            if (Hour > 0 && Min >= 30)
            {
                Hour += 1;
            }
            if (Hour == 0 && Min < 2)
            {
                retVal = "A MINUTE TO GET GIFT";
            }
            else
            {
               

                string StrHour = Hour.ToString() + " HOUR";
                string StrMin = Min.ToString() + " MINUTES";
                if (Hour > 0)
                {
                    if (Hour > 1)
                    {
                        StrHour += "S";
                    }
                    retVal = StrHour;
                }
                else
                {
                    retVal = StrMin;
                }
                retVal += " TO GET GIFT";
            }
            
        }
        
        return retVal;
    }

    /// <summary> 
    /// Get Roll Button Text
    /// </summary>
    public string GetRollButtonText()
    {
        // Example: with coinsToRollCount at 100, 130 coins give -30, so the label is "FREE ROLL
        // BOX"; 70 coins give "30 COINS TO ROLL BOX".
        string retVal = string.Empty;
        int rollCount = (coinsToRollCount - CoinsCount);
        if (rollCount <= 0)
        {
            retVal = "FREE ROLL BOX";
        }
        else
        {
            retVal = rollCount.ToString() + " COINS TO ROLL BOX";
        }

        return retVal;
    }

    /// <summary> 
    /// Show Gift Menu
    /// </summary>
    public void ShowGiftMenu()
    {
        // Opens only when the gift is due or freeGiftAndRoll is set. The menu switch runs through
        // Invoke, not inside this call.
        if ((timeToNextGiftTime == 0) || freeGiftAndRoll)
        {
            Invoke("ShowGiftMenuDelay", 0.0f);
        }
    }

    /// <summary>
    /// Stops the speed, then swaps the fail and game menus for the gift menu.
    /// </summary>
    private void ShowGiftMenuDelay()
    {
        currentGameSpeed = 0;
        failMenu.SetActive(false);
        gameMenu.SetActive(false);
        giftMenu.SetActive(true);
    }

    /// <summary> 
    /// Get Gift
    /// </summary>
    public void GetGift(GameObject prizeBox)
    {
        // Plays the box's open animation, draws the reward and moves the next gift
        // hoursBeforeNextGift ahead, saving both values together.
        TouchEventSystem.Instance.EnabledGroups -= 8;
        Animator animator = prizeBox.GetComponent<Animator>();
        animator.SetTrigger("open");

        // The int Range excludes maxGift, so with 30 and 60 the gift is 30 to 59 coins.
        int recivedCoins = UnityEngine.Random.Range(minGift, maxGift);

        int CoinsTo = CoinsCount + recivedCoins;

        giftCountText.text = recivedCoins.ToString();

        // The on-screen count runs up to CoinsTo over time, while the count and the stored
        // coinsCount take it at once, so they lead the display.
        StartCoroutine(CoinsTimer(CoinsCount, CoinsTo, 2.0f));
        _coinsCount = CoinsTo;

        ELNETROUserDefaults ELNETRODefaults = ELNETROUserDefaults.standardUserDefaults;
        // The new time counts from now, not from the old due time. Example: with 3 hours, the new
        // time is now + 0.125 days.
        NextGiftTime = DateTime.Now.ToOADate() + (ONE_HOUR * hoursBeforeNextGift);
        ELNETRODefaults.setObjectForKey("nextGiftTime", NextGiftTime);
        ELNETRODefaults.setObjectForKey("coinsCount", CoinsTo);
        ELNETRODefaults.synchronize();
    }

    /// <summary> 
    /// Show RollMenu
    /// </summary>
    public void ShowRollMenu()
    {
        // Same check as the one for the roll button in GameOverCoroutine.
        if ((CoinsCount >= coinsToRollCount) || freeGiftAndRoll)
        {
            Invoke("ShowRollMenuDelay", 0.0f);
        }
    }

    /// <summary>
    /// Also resets the colour swapper before showing the roll menu.
    /// </summary>
    private void ShowRollMenuDelay()
    {
        currentGameSpeed = 0;
        failMenu.SetActive(false);
        gameMenu.SetActive(false);
        GameColorSwapper.Instance.Reset();
        rollMenu.SetActive(true);
    }

    /// <summary> 
    /// Roll
    /// </summary>
    public void Roll(GameObject rollBox)
    {
        // Costs coinsToRollCount coins. The menu labels count down without delay, while
        // _coinsCount takes the new value immediately; then a model is drawn.
        TouchEventSystem.Instance.EnabledGroups -= 8;
        int CoinsTo = CoinsCount - coinsToRollCount;
        StartCoroutine(CoinsTimer(CoinsCount, CoinsTo, 0.0f));
        _coinsCount = CoinsTo;

        // Int Range excludes the upper bound, so with N models the result is 0..N-1.
        int winNum = UnityEngine.Random.Range(0, playerModels.Length);

        GameObject winModel = playerModels[winNum];

        // The drawn model's DescriptionInfo supplies the animator trigger and the name shown on
        // the box.
        string boxTriggerName = playerModels[winNum].GetComponent <DescriptionInfo>().triggerName;

        // WinModel receives the model number and the remaining coins; its result chooses between
        // the "NEW" and "TRY AGAIN" labels.
        bool isNewModel = ShoppingArray.Instance.WinModel(winNum, CoinsTo);

        


        // Set win model
        GameObject winModelPreview = rollBox.GetComponent<SetRollBoxGiftParams>().winModelGameObject;

        rollBox.GetComponent<SetRollBoxGiftParams>().winModelText.GetComponent<TextMeshPro>().text = playerModels[winNum].GetComponent<DescriptionInfo>().UnitName;
        string newModelText = "TRY AGAIN";

        if(isNewModel)
        {
            newModelText = "NEW";
        }
        rollBox.GetComponent<SetRollBoxGiftParams>().newModelText.GetComponent<TextMeshPro>().text = newModelText;


        // The preview holder keeps one child: the old one is destroyed, and the won model is
        // parented with a zero local pose and unit scale.
        Destroy(winModelPreview.transform.GetChild(0).gameObject);
        GameObject winModelObj = Instantiate(winModel);
        winModelObj.transform.SetParent(winModelPreview.transform);
        winModelObj.transform.localPosition = Vector3.zero;
        winModelObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        winModelObj.transform.localScale = Vector3.one;

        // Start rotation and roll box animation
        Animator animator = rollBox.GetComponent<Animator>();
        // The model's own trigger is set before "start".
        animator.SetTrigger(boxTriggerName);
        animator.SetTrigger("start");
        
        // Set new current unit num
        currentPlayerUnitNum = winNum;

        // The won model becomes the current one and is stored at once, even when WinModel reports
        // it as not new.
        ELNETROUserDefaults ELNETRODefaults = ELNETROUserDefaults.standardUserDefaults;
        ELNETRODefaults.setObjectForKey("currentModel", currentPlayerUnitNum);
        ELNETRODefaults.synchronize();
    }

    /// <summary> 
    /// Coins timer
    /// </summary>
    private IEnumerator CoinsTimer(int baseCount, int finishCoinCount, float delay)
    {
        // Waits delay seconds, then steps the roll and gift menu labels by one toward
        // finishCoinCount, one step every 0.005 s and at least one frame per step. The final
        // CoinsCount write refreshes all four labels. Example: going from 100 to 140 takes 40
        // steps.
        yield return new WaitForSeconds(delay);
        bool loop = true;
        int currCoinCount = baseCount;
        int incr;

        if (finishCoinCount > baseCount)
            incr = 1;
        else
            incr = -1;

        do
        {
            currCoinCount += incr;
            if (currCoinCount == finishCoinCount) loop = false;

            rollMenuCoinsText.text = currCoinCount.ToString();
            giftMenuCoinsText.text = currCoinCount.ToString();
            yield return new WaitForSeconds(0.005f);
        } while (loop);

        CoinsCount = finishCoinCount;

    }

    #endregion

    /// <summary> 
    /// Stop Music
    /// </summary>
    public void StopMusic()
    {
        // Uses the fader's current duration, which Start set to FaderOffDuration.
        SoundsEventsPull.Instance.PublishStopMusic(FaderScript.Instance.duration);
    }
}

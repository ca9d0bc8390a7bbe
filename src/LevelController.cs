/*
 * Holds the game's tuning values, scene references and player progress, and moves that progress in
 * and out of PlayerPrefs. Awake runs first and sets up or loads the stage list, then OnEnable
 * builds 21 platforms under Env, reads the remaining saved values and swaps in the chosen ball and
 * platform models. SaveData writes the same keys back, and is triggered by focus, pause, quit and
 * disable. Each frame, Update refreshes the score and diamond text, the active camera and the
 * unlocked scenes. UpgradeScene spends diamonds on the next locked scene and uses timed Invoke
 * calls to pan the camera there and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;

public class LevelController : MonoBehaviour
{
    public GameObject platPrefab;
    public GameObject playerPrefab;

    public GameObject Env;

    public GameObject EventLobj;
    public TextMeshProUGUI scoreTxt;
    public TextMeshProUGUI diamondTxt;
    public GameObject platTxtObj;
    public GameObject PopUp;
    public GameObject PopUp2;
    public GameObject PopUpRating;
    public GameObject PopUpBuy;
    /// <summary>
    /// Selects the prefab loaded from "Ball Models/" plus this number; the saved default is 1.
    /// </summary>
    public int BallType;
    /// <summary>
    /// Selects the prefab loaded from "Plat Models/" plus this number; the saved default is 0.
    /// </summary>
    public int PlatType;
    public GameObject StartButton;
    public GameObject lighting;
    public bool isReward;
    public bool isWatchDone;
    public bool isRating;

    [Header("Rate")]
    public string rateLink;

    [Header("More Game")]
    public string moregameLink;

    [Header("Cost")]
    public int costUpgrade;
    /// <summary>
    /// Price multiplier for scene upgrades. The saved default is 1 and it grows by 1 after each
    /// purchase, so with costUpgrade 100 the prices run 100, 200, 300.
    /// </summary>
    public float costIntPercent;
    public int costBall;
    public int costPlat;
    public int costUnlockStage;


    [Header("Camera obj")]
    public GameObject camNormal;
    public GameObject camInvert;
    public GameObject camOrtho;

    [Header("Effect prefabs")]
    public GameObject DiamondObj;
    public GameObject TrapObj;
    public GameObject ScoreCircle;

    public GameObject ColorCircle;
    public GameObject ExplosiveColor;
    public GameObject ExplosiveDiamond;
    public GameObject pulseEff;

    //value PlayerPrefs
    [Header("Game stats")]
    public int Diamond;

    public int playerScore;
    public int HighScore;
    public int LevelStageHightest;
    public int LevelChallenge;
    public int pointsCount;
    public int playTimesCount;
    public int playPerfectsCount;
    public int stageNumber;
    public int challengeNumber;
    public GameMode gameMode;

    public PlayType playType;
    public WinCondition winCond;
    public CameraType camType;
    public int WinPoint;

    [HideInInspector]
    public int platcollisionCount;

    [HideInInspector]
    public bool isReach500Points;

    [HideInInspector]
    public bool isReach1000Points;

    [HideInInspector]
    public bool isReach5000Points;

    public bool isClaimReward;
    public string daySaved;
    /// <summary>
    /// Cleared by ResetPlats; no code in this class adds entries to it.
    /// </summary>
    public List<Transform> plats = new List<Transform>();

    [Header("Endless")]
    public float percentSpeedBonusEndless;

    [Header("have diffY platforms(taller or shorter platform)")]
    public int haveDifYPlatformCount;

    public int percentNormal2;
    public int percentMoving2;
    public int percentdifY;

    [Header("have moving platforms")]
    public int haveMovingPlatformCount;
    public int percentNormal1;
    public int percentMoving;

    [Header("Endless Random Stats")]
    public int EndlessDiamondpercent; //spawn Diamond
    public int EndlessScoreBonuspercent; //spawn Double score
    public int EndlessColorCirclepercent;

    [Header("General Random Stats")]
    public int percentDiamond; //spawn Diamond
    public int percentScoreBonus; //spawn Double score
    public int percentColorCircle;

    [HideInInspector] public int platScore = 1;

    [Header("Reward each Mode")]
    public int RewardChallenge = 10;
    public int RewardStage = 10;
    public int RewardArchievement = 15;
    public int RewardDaily = 10;
    public int RewardVideo = 10;

    /// <summary>
    /// Index-aligned with Scenes: flag i is saved under "Scenes Stat " + i and controls Scenes[i],
    /// so Scenes needs at least as many entries as this list.
    /// </summary>
    public List<SceneStats> ScenesStat = new List<SceneStats>();

    //Level stats
    [Header("Level stats")]
    public List<LevelStage> levelStages = new List<LevelStage>();

    public List<LevelStage> ChallengeCondList = new List<LevelStage>();

    //trap in mode
    [Header("Stage")]
    [Header("Normal Mode")]
    public float percentSpeedBonusNormal;
    [Header("Moving Mode")]
    public float percentSpeedBonusMoving;
    public int percentNormal;
    [Header("Fast Mode")]
    public float percentSpeedBonusFast;
    [Header("Slow Mode")]
    public float percentSpeedBonusSlow;

    /// <summary>
    /// One start/end/percent table per play mode, filled in the Inspector.
    /// </summary>
    public List<TrapPercent> percentTrapListinNormal = new List<TrapPercent>();
    public List<TrapPercent> percentTrapListinMoving = new List<TrapPercent>();
    public List<TrapPercent> percentTrapListinFast = new List<TrapPercent>();
    public List<TrapPercent> percentTrapListinSlow = new List<TrapPercent>();

    //platform stats
    [Header("Platform Stats")]
    public int minScale;
    public int minxOffset;
    public int maxxOffset;
    public int minyOffset;
    public int maxyOffset;
    public int minzOffset;
    public int maxzOffset;
    public List<GameObject> Scenes = new List<GameObject>();

    public List<SkinStat> ballList = new List<SkinStat>();
    public List<SkinStat> platList = new List<SkinStat>();

    int bannerId;

    void OnEnable()
    {
        // Turns off the shared Unity logger for the whole app, not just this component.
        Debug.unityLogger.logEnabled = false;
        int countPlat = 0;
        // Builds 21 platforms. They use the Inspector-assigned platPrefab, because LoadBallPlat
        // replaces that field only after this loop.
        countPlat += (20 + 1);
        for (int i = 0; i < countPlat; i++)
        {
            GameObject tempPlat = Instantiate(platPrefab, Vector3.zero, Quaternion.identity);
            tempPlat.transform.SetParent(Env.transform);
            tempPlat.transform.rotation = Quaternion.Euler(0f, 0f, 0);
        }

        // vSyncCount is set to 0 so vertical sync does not override the 300 fps target.
        Application.targetFrameRate = 300;
        QualitySettings.vSyncCount = 0;


        //Get Value
        Diamond = PlayerPrefs.GetInt("Diamond");
        HighScore = PlayerPrefs.GetInt("High score");
        LevelStageHightest = PlayerPrefs.GetInt("Level Stage Highest", 0);
        LevelChallenge = PlayerPrefs.GetInt("Level Challenge Highest", 0);
        pointsCount = PlayerPrefs.GetInt("All points", 0);
        playTimesCount = PlayerPrefs.GetInt("Play times", 0);
        playPerfectsCount = PlayerPrefs.GetInt("Play pefects", 0);
        isReach500Points = ConvertList.GetBool("is reach 500 points", 0);
        isReach1000Points = ConvertList.GetBool("is reach 1000 points", 0);
        isReach5000Points = ConvertList.GetBool("is reach 5000 points", 0);
        isClaimReward = ConvertList.GetBool("is claim reward", 0);
        BallType = PlayerPrefs.GetInt("Ball type", 1);
        PlatType = PlayerPrefs.GetInt("Plat type", 0);
        daySaved = PlayerPrefs.GetString("Day", string.Empty);
        isRating = ConvertList.GetBool("is Rating", 0);

        costIntPercent = PlayerPrefs.GetFloat("Cost int percent", 1f);

        // A saved list replaces the Inspector list only when its string is non-empty, so a first
        // run keeps the Inspector defaults.
        if (PlayerPrefs.GetString("Challenge List 2", string.Empty) != string.Empty)
        {
            ChallengeCondList = ConvertList.StrToLevelStage<List<LevelStage>>(PlayerPrefs.GetString("Challenge List 2", string.Empty));
        }

        if (PlayerPrefs.GetString("Ball List", string.Empty) != string.Empty)
        {
            ballList = ConvertList.StrToSkinStat<List<SkinStat>>(PlayerPrefs.GetString("Ball List", string.Empty));
        }

        if (PlayerPrefs.GetString("Plat List", string.Empty) != string.Empty)
        {
            platList = ConvertList.StrToSkinStat<List<SkinStat>>(PlayerPrefs.GetString("Plat List", string.Empty));
        }

        // A scene with no saved key falls back to the default given to GetBool.
        for (int i = 0; i < ScenesStat.Count; i++)
        {
            ScenesStat[i].isUnlocked = ConvertList.GetBool("Scenes Stat " + i, 0);
        }

        // Must run after BallType and PlatType are read above, because it loads models by those
        // numbers.
        LoadBallPlat();

    }

    void LoadBallPlat()
    {
        // Expects the player to have at least one child, the current model. Destroy is deferred to
        // the end of the frame, so the old model still exists while the new one is attached.
        Destroy(playerPrefab.transform.GetChild(0).gameObject);
        GameObject temp1 = Instantiate(Resources.Load<GameObject>("Ball Models/" + BallType));
        temp1.transform.SetParent(playerPrefab.transform);
        temp1.transform.localScale = new Vector3(75, 75, 75);
        // The height offset depends on the model: types 9, 5, 15 and 21 get their own values and
        // all others use 2.10. It is set as a world position, not a local one.
        if (BallType == 9)
        {
            temp1.transform.position = new Vector3(0, 2.58f, 0);
        }
        else if (BallType == 5 || BallType == 15 || BallType == 21)
        {
            temp1.transform.position = new Vector3(0, 2.82f, 0);
        }
        else
        {
            temp1.transform.position = new Vector3(0, 2.10f, 0);
        }

        // Points BallController at the new model so it drives this instance rather than the
        // destroyed one.
        playerPrefab.GetComponent<BallController>().ball = temp1;

        // Changes the prefab used by later ResetPlats calls; platforms that already exist are left
        // unchanged.
        platPrefab = Resources.Load<GameObject>("Plat Models/" + PlatType);
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("Diamond", Diamond);
        PlayerPrefs.SetString("Level Stage List", ConvertList.LevelStageToStr<List<LevelStage>>(levelStages));
        ConvertList.SetBool("is reach 500 points", isReach500Points);
        ConvertList.SetBool("is reach 1000 points", isReach1000Points);
        ConvertList.SetBool("is reach 5000 points", isReach5000Points);
        PlayerPrefs.SetString("Challenge List 2", ConvertList.LevelStageToStr<List<LevelStage>>(ChallengeCondList));
        // The "Day" key is only updated while a network is reachable, so an offline save keeps the
        // previous day.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            PlayerPrefs.SetString("Day", DateTimeNet.GetNistTime().Date.ToString());
        }
        ConvertList.SetBool("is claim reward", isClaimReward);
        PlayerPrefs.SetInt("Level Stage Highest", LevelStageHightest);
        PlayerPrefs.SetInt("Level Challenge Highest", LevelChallenge);
        PlayerPrefs.SetInt("All points", pointsCount);
        PlayerPrefs.SetInt("Play times", playTimesCount);
        PlayerPrefs.SetInt("Play pefects", playPerfectsCount);
        PlayerPrefs.SetFloat("Cost int percent", costIntPercent);
        PlayerPrefs.SetInt("Ball type", BallType);
        PlayerPrefs.SetInt("Plat type", PlatType);
        PlayerPrefs.SetString("Ball List", ConvertList.SkinStatToStr<List<SkinStat>>(ballList));
        PlayerPrefs.SetString("Plat List", ConvertList.SkinStatToStr<List<SkinStat>>(platList));
        ConvertList.SetBool("is Rating", isRating);
        for (int i = 0; i < ScenesStat.Count; i++)
        {
            ConvertList.SetBool("Scenes Stat " + i, ScenesStat[i].isUnlocked);
        }
    }

    /// <summary>
    /// Runs on both gaining and losing focus, so with pause and disable the same data may be saved
    /// several times in a row.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        SaveData();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        SaveData();
    }

    void OnApplicationQuit()
    {
        SaveData();
    }

    void OnDisable()
    {
        SaveData();
    }


    /// <summary>
    /// Unity runs Awake before OnEnable, so levelStages is ready before any other saved state is
    /// read. With no saved list and four stages, stage 0 becomes unlocked and bought, stage 1
    /// unlocked but not bought, and stages 2 and 3 locked.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.GetString("Level Stage List", string.Empty) == string.Empty)
        {
            for (int i = 0; i < levelStages.Count; i++)
            {
                if (i > 1)
                {
                    levelStages[i].isLock = true;
                    levelStages[i].isBuy = false;
                }
                else if (i == 1)
                {
                    levelStages[i].isLock = false;
                    levelStages[i].isBuy = false;
                }
                else
                {
                    levelStages[i].isLock = false;
                    levelStages[i].isBuy = true;
                }

            }
        }
        else
        {
            levelStages = ConvertList.StrToLevelStage<List<LevelStage>>(PlayerPrefs.GetString("Level Stage List"));
        }

    }

    void Update()
    {
        //hien thi UI score
        scoreTxt.text = playerScore.ToString();

        //hien thi UI diamond
        diamondTxt.text = Diamond.ToString();

        // Each camera type enables exactly one of the three camera objects. Invert also tilts the
        // light to 135° on X, while the other two share the same angle.
        switch (camType)
        {
            case CameraType.Normal:
                camNormal.SetActive(true);
                camInvert.SetActive(false);
                camOrtho.SetActive(false);
                lighting.transform.rotation = Quaternion.Euler(45f, -45f, 0f);
                break;
            case CameraType.Invert:
                camNormal.SetActive(false);
                camInvert.SetActive(true);
                camOrtho.SetActive(false);
                lighting.transform.rotation = Quaternion.Euler(135f, 0, 0);
                break;
            case CameraType.Ortho:
                camNormal.SetActive(false);
                camInvert.SetActive(false);
                camOrtho.SetActive(true);
                lighting.transform.rotation = Quaternion.Euler(45f, -45f, 0f);
                break;
        }

        // Only ever switches scenes on; a scene whose flag is false keeps whatever active state it
        // already has.
        for (int i = 0; i < ScenesStat.Count; i++)
        {
            if (ScenesStat[i].isUnlocked)
            {
                Scenes[i].SetActive(true);
            }
        }
    }


    /// <summary>
    /// Destroy is deferred, so the child count stays the same during the loop and every old
    /// platform is removed. The 21 new platforms are created from the platPrefab that LoadBallPlat
    /// selected.
    /// </summary>
    public void ResetPlats()
    {
        for (int i = 0; i < Env.transform.childCount; i++)
        {
            Destroy(Env.transform.GetChild(i).gameObject);
        }
        plats.Clear();
        StartButton.SetActive(true);

        int countPlat = 0;
        countPlat += (20 + 1);
        for (int i = 0; i < countPlat; i++)
        {
            GameObject tempPlat = Instantiate(platPrefab, Vector3.zero, Quaternion.identity);
            tempPlat.transform.SetParent(Env.transform);
            tempPlat.transform.rotation = Quaternion.Euler(0f, 0f, 0);
        }
    }


    /// <summary>
    /// Looks only at the first locked scene. The loop breaks there whether or not the player can
    /// afford it, so later scenes unlock in order and nothing happens once all are unlocked.
    /// </summary>
    public void UpgradeScene()
    {
        for (int i = 0; i < ScenesStat.Count; i++)
        {
            if (!ScenesStat[i].isUnlocked)
            {
                // The check uses the unrounded float price, while the deduction below rounds it;
                // with costUpgrade 50 and a multiplier of 1.5, 75 diamonds are needed and 75 are
                // taken.
                if (Diamond >= costIntPercent * costUpgrade)
                {
                    // A previous purchase may still have a pending return or start button.
                    // Cancelling them stops an earlier timer from pulling the camera back to the
                    // ball, or showing the start button, while the new scene is being shown.
                    CancelInvoke("transCamTarget");
                    CancelInvoke("activeStartButton");
                    Camera.main.GetComponent<camFollow>().target = Scenes[i].transform;
                    ScenesStat[i].isUnlocked = true;
                    // The camera returns after 2 seconds and the start button appears 1.5 seconds
                    // after that, so 3.5 seconds after the purchase.
                    Invoke("transCamTarget", 2);
                    // Stays true while the camera is away; transCamTarget clears it.
                    playerPrefab.GetComponent<BallController>().isUpgrage = true;
                    Diamond -= Mathf.RoundToInt(costIntPercent * costUpgrade);
                    StartButton.SetActive(false);
                    costIntPercent += 1;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke and CancelInvoke, so renaming it breaks those string
    /// references without a compile error.
    /// </summary>
    void transCamTarget()
    {
        Camera.main.GetComponent<camFollow>().target = playerPrefab.transform;
        playerPrefab.GetComponent<BallController>().isUpgrage = false;
        Invoke("activeStartButton", 1.5f);
    }

    void activeStartButton()
    {
        StartButton.SetActive(true);
    }

}

/// <summary>
/// Serialized through ConvertList under both "Level Stage List" and "Challenge List 2", so changing
/// its fields affects both saved lists.
/// </summary>
[System.Serializable]
public class LevelStage
{
    public int id;
    public PlayType playType;
    public WinCondition winCond;
    public CameraType camType;
    public int WinPoint;
    public bool isCompleted;
    public bool isLock;
    public bool isBuy;
    public int posNumber;
}

/// <summary>
/// Saved as part of "Ball List" or "Plat List"; id, cost and unlock state are kept per skin.
/// </summary>
[System.Serializable]
public class SkinStat
{
    public int id;
    public int cost;
    public bool isUnlock;
}

[System.Serializable]
public class TrapPercent
{
    public int start;
    public int end;
    public int percent;
}

/// <summary>
/// Only the unlock flag is kept, one per entry in Scenes.
/// </summary>
[System.Serializable]
public class SceneStats
{
    public bool isUnlocked;
}

public enum GameMode
{
    Endless,
    Stage,
    Challenge
}

/// <summary>
/// Declared in the global namespace, which C# searches before using directives, so CameraType in
/// this file means this enum rather than UnityEngine.CameraType.
/// </summary>
public enum CameraType
{
    Normal,
    Invert,
    Ortho
}

public enum PlayType
{
    NormalMode,
    MovingPlats,
    FastMode,
    SlowMode
}

/// <summary>
/// None is the first member, so a field that was never set reads as None.
/// </summary>
public enum WinCondition
{
    None,
    GetPointNumber,
    DontMissAnyDiamonds,
    DontTouchAnyDiamonds,
    DontMissAnyPointBonus,
    DontTouchAnyPointBonus
}

/*
 * Switches between the home, stage, skin, challenge and in-game screens by fading CanvasGroups. It
 * also toggles two pairs of music and vibration buttons and spawns the daily-reward and rating
 * popups. Screen methods call HideAllMenu first and then ShowObj on what the screen needs.
 * Game-start methods also enable Env, EnvlistObj and Player and call lController.ResetPlats.
 * Diamonds, reward and rating flags and game-mode settings are read from and written to the shared
 * LevelController. Every object passed to ShowObj or HideObj needs a CanvasGroup.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UIManager : MonoBehaviour
{
    public object Vibrator { get; private set; }
    public GameObject HomeMenu;
    public GameObject StageMenu;
    public GameObject SkinMenu;
    public GameObject ChallengerMenu;
    public GameObject MusicButton,VibrateButton;
    public GameObject MenuMusicButton, MenuVibrateButton;
    public GameObject HomeButton,SettingButton,SkinButton,RateButton ,RewardButton,BackGameButton;
    public GameObject PlatList, BallList;
    public GameObject DiamondBar;
    public GameObject Bg;
    public GameObject GameMenu;
    public GameObject Player;
    public GameObject Env;
    public GameObject EnvlistObj;
    public GameObject BgAds;
    public Database database;
    public LevelController lController;
    public GoogleMobileAdsScript AdManager;
    public bool showPopUpwhenLose;    
    void Start()
    {
        // The scene opens on the home screen, with gameplay objects turned off.
        ShowHomeMenu();
    }
    public void ShowHideSettingMenu()
    {
        if (MusicButton != null && VibrateButton != null)
        {
            // Both buttons active counts as open: they slide back to the origin in 0.25 s and are
            // deactivated afterwards. Otherwise they are activated and slide down to y -115 and
            // -200. Each tween's completion calls HideSettingMenu, so it runs twice; the second
            // call has no further effect.
            if (MusicButton.activeSelf && VibrateButton.activeSelf)
            {
                MusicButton.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), 0.25f).SetEase(Ease.InOutBack).OnComplete(HideSettingMenu);
                VibrateButton.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), 0.25f).SetEase(Ease.InOutBack).OnComplete(HideSettingMenu);
            }
            else
            {
                MusicButton.SetActive(true);
                MusicButton.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -115), 0.5f).SetEase(Ease.InOutBack);
                VibrateButton.SetActive(true);
                VibrateButton.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, -200), 0.5f).SetEase(Ease.InOutBack);
            }
            
        }
    }
    void HideSettingMenu()
    {
        MusicButton.SetActive(false);
        VibrateButton.SetActive(false);
    }
    public void ShowHideMenuSettingMenu()
    {
        if (MenuMusicButton != null && MenuVibrateButton != null)
        {
            // The same toggle for the menu-screen pair, which opens sideways to x 260 and 450.
            if (MenuMusicButton.activeSelf && MenuVibrateButton.activeSelf)
            {
                MenuMusicButton.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), 0.25f).SetEase(Ease.InOutBack).OnComplete(HideMenuSettingMenu);
                MenuVibrateButton.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), 0.25f).SetEase(Ease.InOutBack).OnComplete(HideMenuSettingMenu);
            }
            else
            {
                MenuMusicButton.SetActive(true);
                MenuMusicButton.GetComponent<RectTransform>().DOAnchorPos(new Vector2(260, 0), 0.5f).SetEase(Ease.InOutBack);
                MenuVibrateButton.SetActive(true);
                MenuVibrateButton.GetComponent<RectTransform>().DOAnchorPos(new Vector2(450, 0), 0.5f).SetEase(Ease.InOutBack);
            }

        }
    }
    void HideMenuSettingMenu()
    {
        MenuMusicButton.SetActive(false);
        MenuVibrateButton.SetActive(false);
    }
    public void ShowSkinMenu()
    {
        HideAllMenu();
        // The back-to-game button appears only while a game is running, which is judged by Player
        // being active.
        if (Player.activeSelf)
        {
            ShowObj(BackGameButton);
        }
        else
        {
            // Turned off at once, with no fade.
            BackGameButton.SetActive(false);
        }

        if (!Bg.activeSelf)
        {
            ShowObj(Bg);
        }
        // The skin, stage and challenge screens use an opaque background; home dims it to 0.12
        // alpha.
        Bg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        ShowObj(HomeButton);
        ShowObj(SkinMenu);

    }
    public void ShowBallSkin()
    {        
        // The skin tabs swap by fading: one list is shown and the other hidden.
        ShowObj(BallList);
        HideObj(PlatList);

    }

    public void ShowPlatSkin()
    {
        ShowObj(PlatList);
        HideObj(BallList);        
    }
    public void ShowHomeMenu()
    {
        // Going home turns off every gameplay object before the menus fade.
        Env.SetActive(false);
        EnvlistObj.SetActive(false);
        Player.SetActive(false);
        HideAllMenu();
        ShowObj(SettingButton);
        ShowObj(HomeMenu);
        if (!Bg.activeSelf)
        {
            ShowObj(Bg);
        }
        Bg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.12f);

        if (!DiamondBar.activeSelf)
        {
            ShowObj(DiamondBar);
        }
        // When offline, the reward button is not shown at all, because the check needs network
        // time.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Error. Check internet connection!");
        }
        else
        {
            string getDate = PlayerPrefs.GetString("Day", string.Empty);
            // With no stored "Day" value, the reward button is shown.
            if (getDate == string.Empty)
            {
                ShowObj(RewardButton);
            }
            else
            {
                // Convert.ToDateTime parses with the current culture and throws FormatException on
                // a string it cannot read.
                DateTime timeCheck = Convert.ToDateTime(getDate);

                // If the network date is a later day than the stored value, the button shows.
                // Otherwise it shows only while isClaimReward is false.
                if (DateTimeNet.GetNistTime().Date.CompareTo(timeCheck) == 1)
                {
                    ShowObj(RewardButton);
                }
                else
                {
                    if (!lController.isClaimReward)
                    {
                        ShowObj(RewardButton);
                    }
                }
            }
        }
    }

    public void ShowStageMenu()
    {
        Env.SetActive(false);
        EnvlistObj.SetActive(false);
        Player.SetActive(false);
        if (!Bg.activeSelf)
        {
            ShowObj(Bg);
        }
        Bg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        HideAllMenu();
        ShowObj(HomeButton);
        ShowObj(StageMenu);
    }

    public void ShowChallengesMenu()
    {
        Env.SetActive(false);
        EnvlistObj.SetActive(false);
        Player.SetActive(false);
        if (!Bg.activeSelf)
        {
            ShowObj(Bg);
        }
        Bg.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        HideAllMenu();
        ShowObj(HomeButton);
        ShowObj(ChallengerMenu);
    }
    /// <summary>
    /// Besides hiding the screens, this resets the skin tabs at once: the ball list is active at
    /// alpha 1 and the plat list is off at alpha 0. The next skin screen therefore opens on balls.
    /// </summary>
    public void HideAllMenu()
    {
        HideObj(GameMenu);
        HideObj(HomeMenu);
        HideObj(StageMenu);
        BallList.SetActive(true);
        BallList.GetComponent<CanvasGroup>().alpha = 1.0f;
        PlatList.SetActive(false);        
        PlatList.GetComponent<CanvasGroup>().alpha = 0.0f;
        HideObj(SkinMenu);
        HideObj(ChallengerMenu);
        HideObj(HomeButton);
        HideObj(SettingButton);
    }
    void GameObjectOff(GameObject obj,bool on)
    {
        obj.SetActive(on);
    }
    public void ShowOtherGame()
    {
        // Enters gameplay: the menus and background go away, the game objects turn on, and the
        // plats are rebuilt.
        HideAllMenu();
        HideObj(Bg);
        Env.SetActive(true);
        EnvlistObj.SetActive(true);
        Player.SetActive(true);
        lController.ResetPlats();
        ShowObj(GameMenu);
        ShowObj(HomeButton);
        ShowObj(SettingButton);        
    }
    public void ShowOtherGameWhenWin()
    {
        HideAllMenu();
        HideObj(Bg);
        Env.SetActive(true);
        EnvlistObj.SetActive(true);
        Player.SetActive(true);
        lController.ResetPlats();
        ShowObj(GameMenu);
        ShowObj(HomeButton);
        ShowObj(SettingButton);
        //rating
        if (lController.LevelStageHightest % 2 == 0 && lController.LevelStageHightest != 0 && !lController.isRating)
        {
            ShowPopupRating();
        }

    }
    void ShowPopupRating()
    {
        // Rating popup children: 3 closes it, and 4 opens the rate link and then closes it.
        GameObject popup = Instantiate(lController.PopUpRating, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(GameObject.Find("Canvas").transform);
        popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
        popup.GetComponent<RectTransform>().localScale = new Vector2(0.5f, 0.5f);
        popup.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
        {
            TweenButton(popup);

        });
        popup.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(() =>
        {
            ClickRateButton();
        });
        popup.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(() =>
        {
            TweenButton(popup);
        });
    }
    public void ShowEndlessGame()
    {
        // These settings are written before ResetPlats below, so they are already in place when
        // the plats are rebuilt.
        lController.gameMode = GameMode.Endless;
        lController.WinPoint = 0;
        lController.camType = CameraType.Normal;
        lController.playType = PlayType.NormalMode;
        lController.winCond = WinCondition.None;
        BallController ballController = lController.playerPrefab.GetComponent<BallController>();
        ballController.moveInc = 0;
        ballController.moveTime = ballController.curmoveTime;
        HideAllMenu();
        HideObj(Bg);
        Env.SetActive(true);
        EnvlistObj.SetActive(true);
        Player.SetActive(true);
        lController.ResetPlats();
        ShowObj(GameMenu);
        ShowObj(HomeButton);
        ShowObj(SettingButton);
    }
    public void ShowDailyReward()
    {
        
        // Reuses the generic PopUp prefab. Children 1 and 2 get the title and body, 3 and 4 are
        // hidden, 5 is cleared, and 6 becomes the claim button.
        GameObject popup = Instantiate(lController.PopUp);
        popup.transform.SetParent(GameObject.Find("Canvas").transform);
        popup.GetComponent<RectTransform>().localScale = new Vector3(0.5f,0.5f,0.5f);
        popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
        popup.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "Daily reward";
        popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get "+lController.RewardDaily + " diamond per day";
        popup.transform.GetChild(3).gameObject.SetActive(false);
        popup.transform.GetChild(4).gameObject.SetActive(false);
        popup.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = string.Empty;
        popup.transform.GetChild(6).GetComponent<Button>().onClick.AddListener(() =>
        {
            CloseDailyReward(popup);
        });        
        popup.transform.GetChild(6).gameObject.SetActive(true);
        HideObj(RewardButton);

    }
    void CloseDailyReward(GameObject obj)
    {
        // Claiming adds RewardDaily and sets isClaimReward, which keeps the home button hidden for
        // the rest of the same day.
        lController.Diamond += lController.RewardDaily;
        TweenButton(obj);
        lController.isClaimReward = true;
    }
    /// <summary>
    /// Shrinks and fades the popup over 0.5 s, then destroys it. A closing popup takes no more
    /// clicks, so its buttons act once.
    /// </summary>
    void TweenButton(GameObject obj)
    {
        obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
        obj.GetComponent<RectTransform>().DOScale(0, 0.5f).SetEase(Ease.OutQuad);
        obj.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(()=> DesButton(obj));
    }
    void DesButton(GameObject obj)
    {          
        Destroy(obj);
    }
    public void ChecktoShowEnlessGame()
    {
        if (Player.activeSelf)
        {
            HideAllMenu();
            HideObj(Bg);
            Env.SetActive(true);
            EnvlistObj.SetActive(true);
            Player.SetActive(true);
            lController.ResetPlats();
            ShowObj(GameMenu);
            ShowObj(HomeButton);
            ShowObj(SettingButton);            
        }
    }
    public void ShowObj(GameObject obj)
    {
        // If the group is already at alpha 1, the tween fades from 0 back up to 1 (From);
        // otherwise it fades to 1. Both wait 0.25 s and activate the object only when the tween
        // starts, so it stays inactive during the delay.
        float value = obj.GetComponent<CanvasGroup>().alpha;
        if (value==1)
            obj.GetComponent<CanvasGroup>().DOFade(0, 0.25f).From().SetDelay(0.25f).SetEase(Ease.OutQuad).OnStart(()=>GameObjectOff(obj,true));
        else
            obj.GetComponent<CanvasGroup>().DOFade(1, 0.25f).SetDelay(0.25f).SetEase(Ease.OutQuad).OnStart(() => GameObjectOff(obj, true));
    }
    public void HideObj(GameObject obj)
    {
        // The object is deactivated only after the 0.25 s fade completes, so it stays active while
        // fading.
        obj.GetComponent<CanvasGroup>().DOFade(0, 0.25f).SetEase(Ease.OutQuad).OnComplete(()=>GameObjectOff(obj,false));                
    }
    public void MoreGameButton()
    {
        // Opens whatever URL LevelController holds in moregameLink.
        Application.OpenURL(lController.moregameLink);
    }
    public void ClickRateButton()
    {
        Application.OpenURL(lController.rateLink);
        // Setting isRating stops ShowOtherGameWhenWin from offering the rating popup again.
        lController.isRating = true;
    }
}

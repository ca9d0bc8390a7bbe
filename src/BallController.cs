/*
 * Runs the ball in a platform-hopping game. Each frame, Update tweens a jump toward the first
 * platform in LevelController.plats and lets the player drag the ball sideways in flight. On
 * landing it scores the hit or ends the run, according to the platform's event and the active win
 * condition. Landing removes that platform from the list, so plats[0] is always the next target. A
 * loss leads to a timed revive offer or to a fall tween that ends in ShowFadeScreen; a win waits
 * on CountTimer, resets the run and opens a reward popup. The reset and popup methods share one
 * pattern: clear run state, call ResetPlats, then route to a UIManager menu chosen by gameMode and
 * WinPoint.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Sits on the ball's root object. Position tweens and drags act on that root through trans, while
/// ball, a separate object, only receives the spin tweens for perfects and color circles.
/// </summary>
public class BallController : MonoBehaviour {
    public GameObject ball;
    public GameObject environment;


    public GameObject CountStart;
    public GameObject HightScore;
    public GameObject Score;
    public GameObject SuccessBg;

    public GameObject ReplayButton;
    public GameObject FadeScreen;

    public UIManager uiManager;


    /// <summary>
    /// Cached in Awake; every jump, drag, fall and reset moves this transform.
    /// </summary>
    private Transform trans;
    /// <summary>
    /// Set by StartGame and cleared by every reset. Update moves and scores the ball only while
    /// this is true and neither loseGame nor winGame is set.
    /// </summary>
    [HideInInspector]
    public bool pressStart;
    /// <summary>
    /// Raised by any failed landing. The lose block at the end of the same Update call then starts
    /// the revive countdown or the fall.
    /// </summary>
    [HideInInspector]
    public bool loseGame;
    /// <summary>
    /// Raised when playerScore reaches a non-zero WinPoint. The win block in Update then waits out
    /// CountTimer before resetting the run.
    /// </summary>
    [HideInInspector]
    public bool winGame;


    /// <summary>
    /// Captured in Awake; the reset paths put the ball back here.
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// Pointer position in world space from the previous frame. The drag moves the ball by
    /// MousePos.x minus this value, then copies MousePos in. Re-anchoring it whenever the pointer
    /// is not dragging keeps the next drag from jumping the ball.
    /// </summary>
    private Vector3 curMousePos;
    /// <summary>
    /// True from the frame a jump starts until the forward tween calls ReMove. It blocks a second
    /// jump from starting and keeps the landing check from running before the ball arrives.
    /// </summary>
    private bool isMove;
    /// <summary>
    /// Seconds left on the revive countdown, which starts at 5 (also the divisor for the ring
    /// fill). After a win it is set to 1 and holds the pause before the reset. Zero means the
    /// countdown is over.
    /// </summary>
    [HideInInspector]
    public float CountTimer = 5;

    /// <summary>
    /// Cleared as soon as a fall tween starts, whether from Update or from ClickReplayButton, so
    /// the other path does not start a second one.
    /// </summary>
    [HideInInspector]
    public bool isDown;
    /// <summary>
    /// While true, StartGame does nothing.
    /// </summary>
    public bool isUpgrage;


	/// <summary>
	/// moveTime is the duration of one jump and is what the tweens read. curmoveTime is the base it
	/// is restored to on every reset; Awake forces that base to 0.6 whatever the Inspector holds.
	/// </summary>
	[Header ("Player stats")]
	public float moveTime = 0.6f;
    public float curmoveTime = 0.6f;
    /// <summary>
    /// Fractional speed bonus for endless runs, recomputed every 50 landings. moveTime becomes
    /// curmoveTime divided by one plus this value.
    /// </summary>
    public float moveIncofEndless = 0.1f;
	/// <summary>
	/// Height of the jump arc above the higher of the ball and the target platform.
	/// </summary>
	public float distancetoJump = 3f;

	private LevelController lController;
    /// <summary>
    /// Found by tag in Awake, overriding any Inspector value. Its isMusic and isVibrate flags gate
    /// every sound and vibration here.
    /// </summary>
    public Database database;


    private GoogleMobileAdsScript AdManager;
    private GooglePlayGamesScript ServiceManager;

	private Camera cameraMove;

	/// <summary>
	/// Loss reason, set at the moment loseGame is raised and shown by ShowPopUpWhenLose.
	/// </summary>
	private string result;

	/// <summary>
	/// Diamonds collected since the last popup closed. It is shown in the endless loss popup and
	/// set back to zero in DesButton.
	/// </summary>
	private int diamondGet;
	/// <summary>
	/// Pointer position in world space, refreshed by CheckMousePos at the start of each Update. On
	/// touch devices it keeps its last value while no finger is down.
	/// </summary>
	private Vector3 MousePos;


    /// <summary>
    /// Set after a revive, so a second loss in the same run skips the revive offer and falls at
    /// once. Every reset clears it.
    /// </summary>
    private bool isRevive;


	public float moveInc;

	/// <summary>
	/// Share of moveTime spent rising; JumpOut spends the rest falling. With moveTime 0.6 and 0.4
	/// here, the rise takes 0.24 s and the drop 0.36 s. Keep it between 0 and 1 so both halves get
	/// a positive duration.
	/// </summary>
	public float timetoJumpUp;

	public AnimationCurve jumpUp;
	public AnimationCurve jumpDown;


	/// <summary>
	/// Half-widths of the landing hit windows, in world x units. The platform window is scaled by
	/// the platform's sizePercent. The diamond and trap windows are centred on the event's
	/// eventPosCoord offset; the score-bonus and color windows are centred on the platform itself.
	/// </summary>
	[Header ("Platform stats")]
	public float distanceOfPlatform;
	public float distanceOfDiamond;
	public float distanceOfScoreBonus;
	public float distanceOfTrap;
	public float distanceOfColorCircle;


	/// <summary>
	/// One AudioSource serves every effect. Each play swaps its clip first, so a new sound cuts off
	/// the one before it.
	/// </summary>
	[Header ("Sound")]
	public AudioSource sound;

	public AudioClip bounceSound;
	public AudioClip diamondSound;
	public AudioClip pointBonusSound;
	public AudioClip colorCircleSound;
	public AudioClip loseSound;
    public AudioClip loseShakeSound;
    public AudioClip winSound;


    void OnEnable () {
    }


    /// <summary>
    /// Finds its collaborators by name and tag, so the scene needs an object named "Level
    /// Controller" and objects tagged "CameraMove" and "Database". The ad and game-service scripts
    /// live on the same object as LevelController.
    /// </summary>
    void Awake () {
		lController = GameObject.Find ("Level Controller").GetComponent<LevelController> ();
        cameraMove = GameObject.FindGameObjectWithTag ("CameraMove").GetComponent<Camera>();
        AdManager = GameObject.Find("Level Controller").GetComponent<GoogleMobileAdsScript>();
        ServiceManager = GameObject.Find("Level Controller").GetComponent<GooglePlayGamesScript>();
        database = GameObject.FindGameObjectWithTag ("Database").GetComponent<Database>();
        trans = gameObject.transform;
		// Reads the pointer once, so curMousePos starts equal to MousePos and the first drag delta
		// is zero.
		CheckMousePos ();
		startPos = trans.position;
		curMousePos = MousePos;
        curmoveTime = 0.6f;
    }



    /// <summary>
    /// Begins a run. It hides the setting, home and third game-menu children, arms pressStart and
    /// isDown, and shows the win-condition banner unless the mode is Endless. Re-reading the
    /// pointer before copying it into curMousePos keeps a finger that is already down from dragging
    /// the ball at the start.
    /// </summary>
    public void StartGame() {
        if (!isUpgrage) {
            uiManager.HideObj(uiManager.SettingButton);
            uiManager.HideObj(uiManager.HomeButton);
            uiManager.HideObj(uiManager.GameMenu.transform.GetChild(2).gameObject);
            pressStart = true;
            isDown = true;
            CheckMousePos();
            curMousePos = MousePos;
            // These checks use equality, so each achievement unlocks only on the exact run that
            // brings the count to 500, 1000 or 5000.
            lController.playTimesCount++;
            if (lController.playTimesCount == 500) {
                ServiceManager.UnlockAchievementPlay500Times();
            }
            else if (lController.playTimesCount == 1000) {
                ServiceManager.UnlockAchievementPlay1000Times();
            }
            else if (lController.playTimesCount == 5000) {
                ServiceManager.UnlockAchievementPlay5000Times();
            }
            // SuccessBg's first child states the goal; its second child shows the stage number,
            // and only in Stage mode. A winCond other than the five listed leaves the goal text as
            // it was.
            if (lController.gameMode != GameMode.Endless) {
                SuccessBg.SetActive(true);
                if (lController.winCond == WinCondition.GetPointNumber) {
                    SuccessBg.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Get " + lController.WinPoint + " Points";
                }
                else if (lController.winCond == WinCondition.DontMissAnyDiamonds) {
                    SuccessBg.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Don't miss any diamonds";
                }
                else if (lController.winCond == WinCondition.DontMissAnyPointBonus) {
                    SuccessBg.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Don't miss any perfects";
                }
                else if (lController.winCond == WinCondition.DontTouchAnyDiamonds) {
                    SuccessBg.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Don't touch any diamonds";
                }
                else if (lController.winCond == WinCondition.DontTouchAnyPointBonus) {
                    SuccessBg.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Don't do any perfects";
                }
                if (lController.gameMode == GameMode.Stage) {
                    SuccessBg.transform.GetChild(1).gameObject.SetActive(true);
                    SuccessBg.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "Stage " + lController.stageNumber;
                } else {
                    SuccessBg.transform.GetChild(1).gameObject.SetActive(false);
                }
            }
            else {
                SuccessBg.SetActive(false);

            }
            lController.StartButton.SetActive(false);

        }

     }



    /// <summary>
    /// Gives up the revive offer. Zeroing CountTimer and clearing isDown keep Update's countdown
    /// path from starting a second fall. The ball drops 20 units below where it is, over the length
    /// of the lose clip, then ShowFadeScreen runs.
    /// </summary>
    public void ClickReplayButton () {
        CountTimer = 0;
        if (isDown) {
            if (database.isMusic) {
                sound.clip = loseSound;
                sound.Play ();
            }
            trans.DOMoveY (-20, loseSound.length).SetRelative (true).OnComplete(ShowFadeScreen);
            isDown = false;
        }
    }


	/// <summary>
	/// Returns to a menu after a run. It resets score, speed, platforms and revive state, then
	/// routes by WinPoint: zero means endless and reopens the endless screen; otherwise
	/// showPopUpwhenLose is raised and the challenge or stage menu opens.
	/// </summary>
	public void ReStartGame () {
        lController.platcollisionCount = 0;
        moveInc = 0;
        // Restoring moveTime from curmoveTime undoes any endless speed-up.
        moveIncofEndless = 0;
        moveTime = curmoveTime;
        DOTween.Kill (gameObject);
		Score.SetActive (true);
		HightScore.SetActive (false);
		trans.position = startPos;
		pressStart = false;
		loseGame = false;
		isMove = false;
		lController.platScore = 1;
		lController.playerScore = 0;
		lController.ResetPlats ();
        isRevive = false;
        CountStart.transform.parent.parent.gameObject.SetActive (false);
        CountTimer = 5;
        ReplayButton.SetActive(false);
        uiManager.ShowObj(uiManager.GameMenu.transform.GetChild(2).gameObject);
        if (lController.WinPoint == 0) {
            uiManager.ShowEndlessGame();
        }
        else {
            uiManager.showPopUpwhenLose = true;
            if (lController.gameMode == GameMode.Challenge) {
                uiManager.ShowChallengesMenu();
            }
            else if (lController.gameMode == GameMode.Stage) {
                uiManager.ShowStageMenu();
            }
        }
    }



    /// <summary>
    /// Continues a lost run from the platform the ball failed on. playerScore and the platform list
    /// are kept, while platScore drops to 1 and ends any perfect streak. The start button is shown
    /// again, so StartGame must be pressed to go on.
    /// </summary>
    public void ReviveWhenWatchVideo () {
        moveInc = 0;
        moveIncofEndless = 0;
        moveTime = curmoveTime;
        // KillAll stops every tween in the scene, including a fall already under way, so the ball
        // stays where it is placed below.
        DOTween.KillAll(false);
        Score.SetActive(true);
        HightScore.SetActive(false);
        trans.position = startPos;
        pressStart = false;
        loseGame = false;
        isMove = false;
        ReplayButton.SetActive(false);
        lController.StartButton.SetActive(true);
        // The failed platform loses its events through DesAllEvent, and the ball is placed at its
        // position. Its z then matches, so the first Update after StartGame evaluates a landing
        // there, drops it from the list and jumps toward the next platform.
        lController.plats[0].GetComponent<PlatController>().DesAllEvent();
        trans.position = lController.plats[0].position;
        lController.platScore = 1;
        CountStart.transform.parent.parent.gameObject.SetActive(false);
        CountTimer = 5;
        isRevive = true;
    }



    /// <summary>
    /// Offline, it behaves like ClickReplayButton. Online, it asks AdManager for the rewarded video
    /// and hides the countdown overlay, leaving CountTimer as it was. After a win it does nothing.
    /// </summary>
    public void RevivePlayer() {
        if (!winGame) {
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                ClickReplayButton();
                Debug.Log("Not internet");
            }
            else {
                Debug.Log("have internet");
                AdManager.ShowRewardBasedVideo();
                CountStart.transform.parent.parent.gameObject.SetActive(false);

            }
        }
    }


	/// <summary>
	/// Works in three stages each frame: refresh MousePos; advance the run (landing check, new jump
	/// or sideways drag); then handle the lose or win state. The run stage is skipped once loseGame
	/// or winGame is set.
	/// </summary>
	void Update () {
		CheckMousePos ();

        if (Input.GetKeyDown(KeyCode.Escape)) {
        }


        if (pressStart && !loseGame && !winGame) {
			//check Platform
			if (trans.position.z == lController.plats [0].position.z) {
                //check jump inside or outside
				if (!isMove) {
					// Hit test against the platform's half-width scaled by sizePercent. With
					// distanceOfPlatform 2 and sizePercent 0.5, the ball must land within 1 unit
					// of the platform's x; otherwise the final else branch ends the run.
					if (trans.position.x >= lController.plats [0].position.x - (distanceOfPlatform * lController.plats [0].GetComponent<PlatController> ().sizePercent)
						&& trans.position.x <= lController.plats [0].position.x + (distanceOfPlatform * lController.plats [0].GetComponent<PlatController> ().sizePercent)) {

                        //check environment
						//diamond
						if (lController.plats [0].GetComponent<PlatController> ().eventType == EventPlatType.Diamond) {
							// The diamond sits eventPosCoord units from the platform centre along
							// x. Landing within distanceOfDiamond of it counts as touching it;
							// landing anywhere else counts as missing it.
							if (trans.position.x >= lController.plats [0].position.x + lController.plats [0].GetComponent<PlatController> ().eventPosCoord - distanceOfDiamond) {
								if (trans.position.x <= lController.plats [0].position.x + lController.plats [0].GetComponent<PlatController> ().eventPosCoord + distanceOfDiamond) {
									// Under DontTouchAnyDiamonds a touch is a loss; otherwise the
									// diamond is collected. Either way the diamond object is
									// destroyed and an explosion appears 3.2 units above its spot.
									if (lController.winCond == WinCondition.DontTouchAnyDiamonds) {
                                        // Every loss branch requests a banner, an interstitial and
                                        // a rewarded video when online. The lose block later
                                        // checks isHaveReward before it offers a revive.
                                        if (Application.internetReachability != NetworkReachability.NotReachable) {
                                            AdManager.RequestBanner();
                                            AdManager.RequestInterstitial();
                                            AdManager.RequestRewardBasedVideo();
                                        }
										result = "You have touched a diamond";
										loseGame = true;
									} else {
										if (database.isMusic) {
											sound.clip = diamondSound;
											sound.Play ();
										}
										diamondGet++;
										lController.Diamond++;
									}
                                    Destroy (lController.plats [0].GetComponent<PlatController> ().diamond);
									Instantiate (lController.ExplosiveDiamond, lController.plats [0].position + new Vector3 (lController.plats [0].GetComponent<PlatController> ().eventPosCoord, 3.2f, 0), Quaternion.identity);
                                } else if (lController.winCond == WinCondition.DontMissAnyDiamonds) {
                                    if (Application.internetReachability != NetworkReachability.NotReachable) {
                                        AdManager.RequestBanner();
                                        AdManager.RequestInterstitial();
                                        AdManager.RequestRewardBasedVideo();
                                    }
                                    result = "You have missed a diamond";
									loseGame = true;
								} else if (database.isMusic) {
									sound.clip = bounceSound;
									sound.Play ();
								}
							} else if (lController.winCond == WinCondition.DontMissAnyDiamonds) {
                                if (Application.internetReachability != NetworkReachability.NotReachable) {
                                    AdManager.RequestBanner();
                                    AdManager.RequestInterstitial();
                                    AdManager.RequestRewardBasedVideo();
                                }
                                result = "You have missed a diamond";
								loseGame = true;
							} else if (database.isMusic) {
								sound.clip = bounceSound;
								sound.Play ();
							}

							// Points are added after the diamond check even when that check has
							// just raised loseGame. The floating text appears 4 units above the
							// ball and 1 unit back along z.
							lController.playerScore += lController.platScore;
							GameObject platTxt = Instantiate (lController.platTxtObj, trans.position - new Vector3 (0, -4, 1), Quaternion.identity);
							platTxt.GetComponent<platScoreText> ().txt.text = "+" + lController.platScore.ToString ();
                        }
                        //score bonus
                        else if (lController.plats[0].GetComponent<PlatController>().eventType == EventPlatType.ScoreBonus) {
							// A perfect means landing within distanceOfScoreBonus of the platform
							// centre. Each perfect raises platScore before adding it, so a streak
							// from platScore 1 scores 2, 3 and 4, 9 in all. A non-perfect landing
							// resets platScore to 1 and scores 1.
							if (trans.position.x >= lController.plats [0].position.x - distanceOfScoreBonus
								&& trans.position.x <= lController.plats [0].position.x + distanceOfScoreBonus) {
								if (lController.winCond == WinCondition.DontTouchAnyPointBonus) {
                                    if (Application.internetReachability != NetworkReachability.NotReachable) {
                                        AdManager.RequestBanner();
                                        AdManager.RequestInterstitial();
                                        AdManager.RequestRewardBasedVideo();
                                    }
									result = "You have done a perfect";
									loseGame = true;
								}
								else {
                                    Destroy(lController.plats[0].GetComponent<PlatController>().scoreCircle);
                                    lController.platScore++;
                                    // Spins the separate ball object a full turn about y over one
                                    // jump's duration.
                                    ball.transform.DORotate(new Vector3(0, 360, 0), moveTime, RotateMode.FastBeyond360).SetRelative();
                                    Instantiate(lController.pulseEff, lController.plats[0].position + new Vector3(0, 1f, 0), Quaternion.identity);
                                    lController.playerScore += lController.platScore;
                                    // As with play counts, equality means each perfect achievement
                                    // fires only at its exact count.
                                    lController.playPerfectsCount++;
                                    if (lController.playPerfectsCount == 500) {
                                        ServiceManager.UnlockAchievementPlay500Perfects();
                                    }
                                    else if (lController.playPerfectsCount == 1000) {
                                        ServiceManager.UnlockAchievementPlay1000Perfects();
                                    }
                                    else if (lController.playPerfectsCount == 5000) {
                                        ServiceManager.UnlockAchievementPlay5000Perfects();
                                    }

                                    GameObject platTxt2 = Instantiate(lController.platTxtObj, trans.position - new Vector3(0, -4, 1), Quaternion.identity);
                                    platTxt2.GetComponent<platScoreText>().txt.text = "Perfect " + "+" + lController.platScore.ToString();
                                    if (database.isMusic) {
										sound.clip = pointBonusSound;
										sound.Play ();
									}
								}
							} else {
								if (lController.winCond == WinCondition.DontMissAnyPointBonus) {
                                    if (Application.internetReachability != NetworkReachability.NotReachable) {
                                        AdManager.RequestBanner();
                                        AdManager.RequestInterstitial();
                                        AdManager.RequestRewardBasedVideo();
                                    }
                                    result = "You have missed a perfect";
									loseGame = true;
								} else if (database.isMusic) {
									sound.clip = bounceSound;
									sound.Play ();
								}
								lController.platScore = 1;
								lController.playerScore += lController.platScore;
                                GameObject platTxt = Instantiate(lController.platTxtObj, trans.position - new Vector3(0, -4, 1), Quaternion.identity);
                                platTxt.GetComponent<platScoreText>().txt.text = "+" + lController.platScore.ToString();
							}
                        }
                        //trap
                        else if (lController.plats[0].GetComponent<PlatController>().eventType == EventPlatType.Trap) {
							// Only touching the trap matters, that is, landing within
							// distanceOfTrap of its eventPosCoord offset. Like the jumped-outside
							// loss, this loss saves a new endless high score to PlayerPrefs under
							// "High score" and posts it to the leaderboard.
							if (trans.position.x >= lController.plats [0].position.x + lController.plats [0].GetComponent<PlatController> ().eventPosCoord - distanceOfTrap) {
								if (trans.position.x <= lController.plats [0].position.x + lController.plats [0].GetComponent<PlatController> ().eventPosCoord + distanceOfTrap) {
                                    if (Application.internetReachability != NetworkReachability.NotReachable) {
                                        AdManager.RequestBanner();
                                        AdManager.RequestInterstitial();
                                        AdManager.RequestRewardBasedVideo();
                                    }
                                    result = "You have touched a trap";
									loseGame = true;

                                    if (lController.WinPoint == 0 && lController.playerScore > lController.HighScore) {
                                        PlayerPrefs.SetInt("High score", lController.playerScore);
                                        lController.HighScore = lController.playerScore;
                                        ServiceManager.PostScoretoLeaderBoard();
                                    }


                                }
                            }
						}
                        //color circle
                        else if (lController.plats[0].GetComponent<PlatController>().eventType == EventPlatType.Color) {
							// Hitting the color circle destroys it, spawns ExplosiveColor and
							// restores every platform to full width. sizePercent goes back to 1.0,
							// which widens the hit window, and each platform's first child scales
							// to 100 over one second. The loop skips index 0 only because it is
							// handled after the loop.
							if (trans.position.x >= lController.plats [0].position.x - distanceOfColorCircle) {
								if (trans.position.x <= lController.plats [0].position.x + distanceOfColorCircle) {
									Destroy (lController.plats [0].GetComponent<PlatController> ().colorCircle);
									Instantiate (lController.ExplosiveColor, lController.plats [0].position + new Vector3 (0, 1, 0), Quaternion.identity);
									// Random.Range with int arguments excludes the upper bound, so
									// id is 0 to 3 and one of the four cases always assigns color.
									int id = Random.Range (0, 4);
									Color color = Color.white;
									switch (id) {
									case 0:
										color = new Color32 (34, 88, 86, 255);
										break;
									case 1:
										color = new Color32 (109, 26, 26, 255);
										break;
									case 2:
										color = new Color32 (1, 81, 21, 255);
										break;
									case 3:
										color = new Color32 (67, 73, 11, 255);
										break;
									}

									lController.plats [0].GetComponent<PlatController> ().sizePercent = 1.0f;
									for (int i = 0; i < lController.plats.Count; i++) {
										if (i != 0) {
											lController.plats [i].GetChild (0).DOScale (new Vector3 (100, 100, 100), 1);
											lController.plats [i].GetComponent<PlatController> ().sizePercent = 1.0f;
										}
									}
                                    lController.plats[0].GetChild(0).DOScale(new Vector3(100, 100, 100), 1);
                                    ball.transform.DORotate(new Vector3(360, 0 , 0), moveTime, RotateMode.FastBeyond360).SetRelative();
                                    if (database.isMusic) {
										sound.clip = colorCircleSound;
										sound.Play ();
									}
								} else if (database.isMusic) {
									sound.clip = bounceSound;
									sound.Play ();
								}
							} else if (database.isMusic) {
								sound.clip = bounceSound;
								sound.Play ();
							}
							// The color platform scores platScore whether or not the circle was
							// hit.
							lController.playerScore += lController.platScore;
                            GameObject platTxt = Instantiate(lController.platTxtObj, trans.position - new Vector3(0, -4, 1), Quaternion.identity);
                            platTxt.GetComponent<platScoreText>().txt.text = "+" + lController.platScore.ToString();
                        }
                        //empty plat
                        else if (lController.plats[0].GetComponent<PlatController>().eventType == EventPlatType.Empty) {
							// The starting platform gives no points and no sound; every other
							// empty platform scores platScore.
							if (!lController.plats [0].GetComponent<PlatController> ().isStartPlat) {
								lController.playerScore += lController.platScore;
                                GameObject platTxt = Instantiate(lController.platTxtObj, trans.position - new Vector3(0, -4, 1), Quaternion.identity);
                                platTxt.GetComponent<platScoreText>().txt.text = "+" + lController.platScore.ToString();
                                if (database.isMusic) {
									sound.clip = bounceSound;
									sound.Play ();
								}
							}
						}

                        // The win test runs after scoring on every landing inside the platform
                        // window; WinPoint 0 marks endless, which never wins. stageNumber is
                        // one-based here: levelStages[stageNumber - 1] is the stage being played
                        // and levelStages[stageNumber] is the next one.
                        if (lController.WinPoint != 0 && lController.WinPoint <= lController.playerScore) {
                            if (lController.gameMode == GameMode.Stage) {
                                // A CountTimer of 1 gives a one-second pause in the win block
                                // before the reset and the popup.
                                CountTimer = 1;
                                // Unlocks the next stage and marks it bought, and unlocks the
                                // stage after it, each only if that index exists. isCompleted is
                                // still false on a first clear because ClaimReward sets it later,
                                // so LevelStageHightest rises once per stage.
                                if (lController.stageNumber < lController.levelStages.Count) {
                                    lController.levelStages[lController.stageNumber].isLock = false;
                                    lController.levelStages[lController.stageNumber].isBuy = true;
                                }
                                if (lController.stageNumber < lController.levelStages.Count - 1) {
                                    lController.levelStages[lController.stageNumber + 1].isLock = false;
                                }

                                if (!lController.levelStages[lController.stageNumber - 1].isCompleted) {
                                    lController.LevelStageHightest++;
                                    ServiceManager.PostLevelStagetoLeaderBoard();
                                    uiManager.showPopUpwhenLose = true;
                                }
                            }
                            else if (lController.gameMode == GameMode.Challenge) {
                                CountTimer = 1;
                                // posNumber counts wins of this challenge and is saved at once to
                                // PlayerPrefs under "Challenge List 2". LevelChallenge and the
                                // leaderboard advance only while posNumber is 11 or less.
                                lController.ChallengeCondList[lController.challengeNumber].posNumber++;
                                PlayerPrefs.SetString("Challenge List 2", ConvertList.LevelStageToStr(lController.ChallengeCondList));
                                if (lController.ChallengeCondList[lController.challengeNumber].posNumber <= 11) {
                                    lController.LevelChallenge++;
                                    ServiceManager.PostChallengetoLeaderBoard();
                                    uiManager.showPopUpwhenLose = true;
                                }
                            }
                            // Stops the jump tweens, so the ball stays on the winning platform
                            // during the pause.
                            DOTween.KillAll(false);
                            AdManager.RequestInterstitial();
                            winGame = true;
                        }

						if (!loseGame && !winGame) {
                            lController.platcollisionCount++;
							// Every 50th landing of an endless run speeds up the jumps. The
							// formula reduces to curmoveTime / (1 + moveIncofEndless) because
							// disTop cancels. With curmoveTime 0.6, 100 landings and
							// percentSpeedBonusEndless 0.1, the bonus is 0.2 and moveTime becomes
							// 0.5. Because it starts from curmoveTime each time, bonuses do not
							// compound.
							if (lController.platcollisionCount % 50 == 0 && lController.platcollisionCount != 0 && lController.WinPoint == 0) {
                                moveIncofEndless = Mathf.Floor(lController.platcollisionCount / 50) * lController.percentSpeedBonusEndless;
								float disTop = lController.plats [1].position.z - trans.position.z;
								float curSpeed = (lController.plats [1].position.z - trans.position.z)/curmoveTime;
								moveTime = disTop / ((1 + moveIncofEndless) * curSpeed);
							}

                            // ReUse runs on the landed platform before it is dropped from the
                            // list. After RemoveAt, plats[0] is the next target, and the next
                            // Update starts a jump toward it.
                            lController.plats[0].GetComponent<PlatController>().ReUse();
							lController.plats.RemoveAt (0);
							if (database.isVibrate) {
								Vibration.Vibrate (100);
							}
							// pointsCount is a running total of landed points. The else-if chain
							// unlocks at most one of these achievements per landing, lowest first.
							// If one landing takes the total from 490 to 1010 with none unlocked,
							// the 500 one fires now and the 1000 one on the next landing.
							lController.pointsCount +=  lController.platScore;
							if (lController.pointsCount >= 500 && !lController.isReach500Points) {
								ServiceManager.UnlockAchievementReach500Point ();
								lController.isReach500Points = true;
							} else if (lController.pointsCount >= 1000 && !lController.isReach1000Points) {
								ServiceManager.UnlockAchievementReach1000Point ();
								lController.isReach1000Points = true;
							} else if (lController.pointsCount >= 5000 && !lController.isReach5000Points) {
								ServiceManager.UnlockAchievementReach5000Point ();
								lController.isReach5000Points = true;
							}
						}
					} else {
						// Missing the platform stops all tweens at once and ends the run; an
						// endless score above HighScore is saved and posted.
						DOTween.KillAll (false);
                        if (Application.internetReachability != NetworkReachability.NotReachable) {
                            AdManager.RequestBanner();
                            AdManager.RequestInterstitial();
                            AdManager.RequestRewardBasedVideo();
                        }
                        result = "You have jumped outside";
                        loseGame = true;

                        if (lController.WinPoint == 0 && lController.playerScore > lController.HighScore) {
                            PlayerPrefs.SetInt("High score", lController.playerScore);
                            lController.HighScore = lController.playerScore;
                            ServiceManager.PostScoretoLeaderBoard();
                        }
                    }
                }
            }
            //check isMove or not
			else if (!isMove) {
				// Starts a jump toward plats[0]. The z tween lasts the full moveTime and clears
				// isMove through ReMove. The y tween rises for the timetoJumpUp share of that
				// time, and JumpOut then brings the ball to the platform's height.
				trans.DOMoveZ (lController.plats [0].position.z, moveTime).OnComplete (ReMove);
				// With the platform at or above the ball, the rise covers the height difference
				// plus distancetoJump. For example, ball y 0, platform y 2 and distancetoJump 3
				// give a rise of 5, a peak 3 above the platform. Otherwise the peak is
				// distancetoJump above the ball.
				if (lController.plats [0].position.y >= trans.position.y) {
					trans.DOMoveY (lController.plats [0].position.y - trans.position.y + distancetoJump, moveTime * timetoJumpUp).SetEase (jumpUp).SetRelative (true).OnComplete (JumpOut);
				} else {
					trans.DOMoveY (distancetoJump, moveTime * timetoJumpUp).SetEase (jumpUp).SetRelative (true).OnComplete (JumpOut);
				}
				isMove = true;
			}
			else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						curMousePos = MousePos;
					}
					if (Input.GetTouch (0).phase == TouchPhase.Stationary) {
						curMousePos = MousePos;
					}
					if (Input.GetTouch (0).phase == TouchPhase.Canceled) {
						curMousePos = MousePos;
					}
					if (Input.GetTouch (0).phase == TouchPhase.Ended) {
						curMousePos = MousePos;
					}
					if (Input.GetTouch (0).phase == TouchPhase.Moved) {
						// p is the pointer's change in world x since the last frame. A move from
						// 1.0 to 1.5 gives p 0.5, which shifts the ball +0.5 under Normal or Ortho
						// and -0.5 under Invert.
						float p = MousePos.x - curMousePos.x;
						float q = 0;
						if (lController.camType == CameraType.Normal || lController.camType == CameraType.Ortho) {
							q = p + trans.position.x;
						} else if (lController.camType == CameraType.Invert) {
							q = -p + trans.position.x;
						}
						trans.position = new Vector3 (q, trans.position.y, trans.position.z);
						curMousePos = MousePos;
					}
				} else {
					curMousePos = MousePos;
				}
			}
			else {
				// On other platforms, holding the left mouse button drags the ball the same way,
				// and releasing it only re-anchors curMousePos.
				if (Input.GetMouseButton (0)) {
					float p = MousePos.x - curMousePos.x;
					float q = 0;
					if (lController.camType == CameraType.Normal || lController.camType == CameraType.Ortho) {
						q = p + trans.position.x;
					} else if (lController.camType == CameraType.Invert) {
						q = -p + trans.position.x;
					}
					trans.position = new Vector3 (q, trans.position.y, trans.position.z);
					curMousePos = MousePos;
				} else {
					curMousePos = MousePos;
				}
			}
        }
        else {
            // Outside an active run the anchor follows the pointer, so the first drag after play
            // begins starts from zero.
            curMousePos = MousePos;
        }


		// Runs every frame while loseGame is set. It shows a revive countdown when this run has
		// not been revived, the device is online and a rewarded video is ready; otherwise the ball
		// falls at once.
		if (loseGame) {
            if (!isRevive) {
                if (Application.internetReachability != NetworkReachability.NotReachable) {
                    if (AdManager.isHaveReward()) {
                        CountStart.transform.parent.parent.gameObject.SetActive(true);
                        // Ring fill and number both come from CountTimer over its start value of
                        // 5: with 2.4 s left the ring is 0.48 full and the label shows REVIVE and
                        // 2.
                        CountStart.transform.parent.GetComponent<Image>().fillAmount = CountTimer / 5;
                        CountStart.GetComponent<TextMeshProUGUI>().text = "REVIVE\n" + Mathf.Round(CountTimer);
                        Score.SetActive(false);
                        HightScore.SetActive(true);
                        SuccessBg.SetActive(false);
                        ReplayButton.SetActive(true);
                        // WinPoint 0 (endless) shows the stored high score; other modes show the
                        // goal and the score reached.
                        if (lController.WinPoint == 0) {
                            HightScore.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "HIGH SCORE";
                            HightScore.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = lController.HighScore.ToString();
                        }
                        else {
                            HightScore.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "GET " + lController.WinPoint + " POINTS";
                            HightScore.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = lController.playerScore.ToString();
                        }
                        // The countdown falls by the frame time. When it runs out, the offer
                        // closes and the fall starts, once, through the isDown guard.
                        if (CountTimer > 0) {
                            CountTimer -= Time.deltaTime;
                        }
                        else {
                            ReplayButton.SetActive(false);
                            CountStart.transform.parent.parent.gameObject.SetActive(false);
                            CountTimer = 0;
                            // isDown acts as a one-shot guard so the falling tween and lose sound
                            // start only once. It is set when a run starts (StartGame).
                            if (isDown) {
                                if (database.isMusic) {
                                    sound.clip = loseSound;
                                    sound.Play();
                                }
                                trans.DOMoveY(-20, loseSound.length).SetRelative(true).OnComplete(ShowFadeScreen);
                                isDown = false;
                            }
                        }
                    }
                    else {
                        // No rewarded video is ready, so the run skips the offer and falls
                        // straight away; the two branches below do the same when offline or
                        // already revived.
                        CountTimer = 0;
                        if (isDown) {
                            if (database.isMusic) {
                                sound.clip = loseSound;
                                sound.Play();
                            }
                            trans.DOMoveY(-20, loseSound.length).SetRelative(true).OnComplete(ShowFadeScreen);
                            isDown = false;
                        }
                    }
                }
                else {
                    CountTimer = 0;
                    if (isDown) {
                        if (database.isMusic) {
                            sound.clip = loseSound;
                            sound.Play();
                        }
                        trans.DOMoveY(-20, loseSound.length).SetRelative(true).OnComplete(ShowFadeScreen);
                        isDown = false;
                    }
                }

            } else {
                CountTimer = 0;
                if (isDown) {
                    if (database.isMusic) {
                        sound.clip = loseSound;
                        sound.Play();
                    }
                    trans.DOMoveY(-20, loseSound.length).SetRelative(true).OnComplete(ShowFadeScreen);
                    isDown = false;
                }
            }
		} else if (winGame) {
            Score.SetActive(false);
            SuccessBg.SetActive(false);
            if (CountTimer > 0) {
                CountTimer -= Time.deltaTime;
            }
            else {
                lController.platcollisionCount = 0;
                moveInc = 0;
                moveIncofEndless = 0;
                moveTime = curmoveTime;
                DOTween.KillAll(false);
                Score.SetActive(true);
                SuccessBg.SetActive(false);
                trans.position = startPos;
                pressStart = false;
                winGame = false;
                isMove = false;
                isRevive = false;

                lController.platScore = 1;
                lController.playerScore = 0;
                lController.ResetPlats();
                lController.StartButton.SetActive(false);
                CountStart.transform.parent.parent.gameObject.SetActive(false);
                CountTimer = 5;
                // Endless never wins, so this branch only guards the WinPoint 0 case by returning
                // to the endless screen.
                if (lController.WinPoint == 0) {
                    uiManager.ShowEndlessGame();
                }
                else {
                    if (lController.gameMode == GameMode.Challenge) {
						ShowPopUpWhenWinChallenge ();
                    }
                    else if (lController.gameMode == GameMode.Stage) {
                        ShowPopUpWhenWinStage();
                    }
                }
            }
		}
	}





    /// <summary>
    /// Runs at the end of every fall tween. Online it also shows an interstitial; in both cases
    /// FadeScreen is activated only if it is not already active.
    /// </summary>
    void ShowFadeScreen() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            AdManager.ShowInterstitial();
            if (!FadeScreen.activeSelf) {
                FadeScreen.SetActive(true);
            }
        }
        else {
            if (!FadeScreen.activeSelf) {
                FadeScreen.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Converts the pointer to world space through cameraMove, at the screen depth of the ball as
    /// seen from Camera.main. The x delta is therefore measured in the ball's plane, and a drag of
    /// one world unit moves the ball one unit. Touch devices read only the first touch and leave
    /// MousePos unchanged when no finger is down.
    /// </summary>
    void CheckMousePos () {
		Vector3 t = Camera.main.WorldToScreenPoint (trans.position);
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch (0);
				MousePos = cameraMove.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, t.z));
			}
		} else {
			MousePos = cameraMove.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, t.z));
		}
	}



	/// <summary>
	/// Completion callback of the forward tween. Clearing isMove lets Update run the landing check
	/// once z matches.
	/// </summary>
	void ReMove () {
		isMove = false;
	}


	/// <summary>
	/// Second half of the arc, started when the rise ends. It moves by the platform y minus the
	/// current y, landing at platform height over the remaining (1 - timetoJumpUp) share of
	/// moveTime.
	/// </summary>
	void JumpOut () {
		trans.DOMoveY (lController.plats [0].position.y - trans.position.y, moveTime * (1 - timetoJumpUp)).SetEase (jumpDown).SetRelative (true).SetEase (Ease.Linear);
	}

    /// <summary>
    /// Builds the loss popup from PopUp2 under the object named "Canvas". The prefab's children are
    /// addressed by index (1 images, 2 infos, 3 buttons), so reordering them breaks every popup
    /// method here. Endless shows the high score, score, diamondGet and result; other modes show
    /// only result, in info slot 6.
    /// </summary>
    public void ShowPopUpWhenLose() {
        GameObject popup = Instantiate(lController.PopUp2, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(GameObject.Find("Canvas").transform);
        popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
        Transform images = popup.transform.GetChild(1);
        Transform infos = popup.transform.GetChild(2);
        Transform buttons = popup.transform.GetChild(3);

        //lose image
        images.GetChild(1).gameObject.SetActive(true);
        if (lController.gameMode == GameMode.Endless) {
            infos.GetChild(0).gameObject.SetActive(true);
            infos.GetChild(1).gameObject.SetActive(true);
            infos.GetChild(2).gameObject.SetActive(true);
            infos.GetChild(3).gameObject.SetActive(true);
            infos.GetChild(3).GetComponent<TextMeshProUGUI>().text = lController.HighScore.ToString();
            infos.GetChild(4).gameObject.SetActive(true);
            infos.GetChild(4).GetComponent<TextMeshProUGUI>().text = lController.playerScore.ToString();
            infos.GetChild(5).gameObject.SetActive(true);
            infos.GetChild(5).GetComponent<TextMeshProUGUI>().text = diamondGet.ToString();
            infos.GetChild(7).gameObject.SetActive(true);
            infos.GetChild(7).GetComponent<TextMeshProUGUI>().text = result;
        }
        else {
            infos.GetChild(6).gameObject.SetActive(true);
            infos.GetChild(6).GetComponent<TextMeshProUGUI>().text = result;
        }
        //replay button
        buttons.GetChild(2).gameObject.SetActive(true);
        // Each button gets ReplayGame or BackMenu plus TweenButton, which closes the popup.
        // Listeners go on the new instance, so they do not pile up across popups.
        buttons.GetChild(2).GetComponent<Button>().onClick.AddListener(() => ReplayGame());
        buttons.GetChild(2).GetComponent<Button>().onClick.AddListener(() => TweenButton(popup));
        //rate button
        buttons.GetChild(0).gameObject.SetActive(true);
        buttons.GetChild(0).GetComponent<Button>().onClick.AddListener(() => uiManager.ClickRateButton());
        //main menu button
        buttons.GetChild(1).gameObject.SetActive(true);
        buttons.GetChild(1).GetComponent<Button>().onClick.AddListener(() => BackMenu());
        buttons.GetChild(1).GetComponent<Button>().onClick.AddListener(() => TweenButton(popup));
    }


    /// <summary>
    /// Win popup for Stage mode. The message is chosen before ClaimReward because ClaimReward marks
    /// the stage completed: a first clear shows the diamond reward, a repeat clear shows
    /// "Congratulation".
    /// </summary>
    void ShowPopUpWhenWinStage() {
        GameObject popup = Instantiate(lController.PopUp2, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(GameObject.Find("Canvas").transform);
        popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
        Transform images = popup.transform.GetChild(1);
        Transform infos = popup.transform.GetChild(2);
        Transform buttons = popup.transform.GetChild(3);

        //win image
        images.GetChild(0).gameObject.SetActive(true);
        infos.GetChild(6).gameObject.SetActive(true);

        if (!lController.levelStages[lController.stageNumber - 1].isCompleted) {
            infos.GetChild(6).GetComponent<TextMeshProUGUI>().text = "You have got " + lController.RewardStage + " diamonds";
        }
        else {
            infos.GetChild(6).GetComponent<TextMeshProUGUI>().text = "Congratulation";
        }

        //next stage button, shown only when there is a next stage
        buttons.GetChild(3).gameObject.SetActive(lController.stageNumber < lController.levelStages.Count);
        buttons.GetChild(3).GetComponent<Button>().onClick.AddListener(() => showPopUpNextStage());
        buttons.GetChild(3).GetComponent<Button>().onClick.AddListener(() => TweenButton(popup));

        //rate button
        buttons.GetChild(0).gameObject.SetActive(true);
        buttons.GetChild(0).GetComponent<Button>().onClick.AddListener(() => uiManager.ClickRateButton());

        //menu button
        buttons.GetChild(1).gameObject.SetActive(true);
        buttons.GetChild(1).GetComponent<Button>().onClick.AddListener(() => uiManager.ShowStageMenu());
        buttons.GetChild(1).GetComponent<Button>().onClick.AddListener(() => TweenButton(popup));

        ClaimReward();

        if (Application.internetReachability != NetworkReachability.NotReachable) {
            AdManager.ShowInterstitial();
        }
    }


    /// <summary>
    /// A stage reward pays once per stage, by checking and then setting isCompleted on
    /// levelStages[stageNumber - 1]. A challenge reward pays on every win. SaveData runs in both
    /// cases.
    /// </summary>
    void ClaimReward() {
        if (lController.gameMode == GameMode.Stage) {
            if (!lController.levelStages[lController.stageNumber - 1].isCompleted) {
                lController.Diamond += lController.RewardStage;
                lController.levelStages[lController.stageNumber - 1].isCompleted = true;
            }
        }
        else if (lController.gameMode == GameMode.Challenge) {
            lController.Diamond += lController.RewardChallenge;
        }
        lController.SaveData();

    }


    /// <summary>
    /// Moves to the next stage. After stageNumber++, index stageNumber - 1 is the entry
    /// showPopUpNextStage described as levelStages[stageNumber]. Its play type, win condition,
    /// WinPoint and camera type are copied into LevelController before the game view opens.
    /// </summary>
    void nextGame() {
        lController.gameMode = GameMode.Stage;
        lController.stageNumber++;
        lController.playType = lController.levelStages[lController.stageNumber - 1].playType;
        lController.winCond = lController.levelStages[lController.stageNumber - 1].winCond;
        lController.WinPoint = lController.levelStages[lController.stageNumber - 1].WinPoint;
        lController.camType = lController.levelStages[lController.stageNumber - 1].camType;
        uiManager.ShowOtherGameWhenWin();
        uiManager.ShowObj(uiManager.GameMenu.transform.GetChild(2).gameObject);
    }


    /// <summary>
    /// Preview of levelStages[stageNumber], the stage after the one just won, reached only through
    /// the next-stage button. The goal text is built from the win condition, then a suffix is added
    /// for the moving, fast or slow play types.
    /// </summary>
    void showPopUpNextStage () {
        GameObject popup = Instantiate(lController.PopUp);
        popup.transform.SetParent(GameObject.Find("Canvas").transform);
        popup.GetComponent<RectTransform>().localScale = new Vector3 (0.5f, 0.5f, 0.5f);
        popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
        popup.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "Stage " + lController.levelStages[lController.stageNumber].id;
        popup.transform.GetChild(3).gameObject.SetActive(false);
        popup.transform.GetChild(4).gameObject.SetActive(false);
        popup.transform.GetChild(6).gameObject.SetActive(true);
        popup.transform.GetChild(6).GetComponent<Button>().onClick.AddListener(() => nextGame());
        popup.transform.GetChild(6).GetComponent<Button>().onClick.AddListener(() => TweenButton(popup));
        popup.transform.GetChild(6).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Start";



        if (lController.levelStages[lController.stageNumber].winCond == WinCondition.GetPointNumber) {
            popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lController.levelStages [lController.stageNumber].WinPoint + " points";
        } else if (lController.levelStages[lController.stageNumber].winCond == WinCondition.DontMissAnyDiamonds) {
            popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lController.levelStages [lController.stageNumber].WinPoint + " points and Don't miss any diamonds";
        } else if (lController.levelStages[lController.stageNumber].winCond == WinCondition.DontTouchAnyDiamonds) {
            popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lController.levelStages [lController.stageNumber].WinPoint + " points and Don’t touch any diamonds";
        } else if (lController.levelStages[lController.stageNumber].winCond == WinCondition.DontMissAnyPointBonus) {
            popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lController.levelStages [lController.stageNumber].WinPoint + " points and Don't miss any perfect";
        } else if (lController.levelStages[lController.stageNumber].winCond == WinCondition.DontTouchAnyPointBonus) {
            popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lController.levelStages [lController.stageNumber].WinPoint + " points and Don't do any perfect";
        }

        if (lController.levelStages [lController.stageNumber].playType == PlayType.MovingPlats) {
            popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text += " with moving platforms";
        } else if (lController.levelStages[lController.stageNumber].playType == PlayType.FastMode) {
            popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text += " with fast mode";
        } else if (lController.levelStages[lController.stageNumber].playType == PlayType.SlowMode) {
            popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text += " with slow mode";
        }

        if (lController.levelStages[lController.stageNumber].camType == CameraType.Normal) {
            popup.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = "Normal";
        } else if (lController.levelStages[lController.stageNumber].camType == CameraType.Invert) {
            popup.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = "Invert";
        } else if (lController.levelStages[lController.stageNumber].camType == CameraType.Ortho) {
            popup.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = "Ortho";
        }
    }

    /// <summary>
    /// Same reset as ReStartGame and BackMenu, but it reopens the game view: endless through
    /// ShowEndlessGame, challenge and stage through ShowOtherGame.
    /// </summary>
    void ReplayGame() {
        lController.platcollisionCount = 0;
        moveInc = 0;
        moveIncofEndless = 0;
        moveTime = curmoveTime;
        DOTween.Kill(gameObject);
        Score.SetActive(true);
        HightScore.SetActive(false);
        trans.position = startPos;
        pressStart = false;
        loseGame = false;
        isMove = false;
        lController.platScore = 1;
        lController.playerScore = 0;
        lController.ResetPlats();
        isRevive = false;
        CountStart.transform.parent.parent.gameObject.SetActive(false);
        CountTimer = 5;
        ReplayButton.SetActive(false);
        uiManager.ShowObj(uiManager.GameMenu.transform.GetChild(2).gameObject);
        if (lController.WinPoint == 0) {
            uiManager.ShowEndlessGame();
        }
        else if (lController.gameMode == GameMode.Challenge) {
            uiManager.ShowOtherGame();
        }
        else if (lController.gameMode == GameMode.Stage) {
            uiManager.ShowOtherGame();
        }
    }


    /// <summary>
    /// Same reset, then endless goes to the home menu and challenge or stage to their own menus.
    /// </summary>
    void BackMenu() {
        lController.platcollisionCount = 0;
        moveInc = 0;
        moveIncofEndless = 0;
        moveTime = curmoveTime;
        DOTween.Kill(gameObject);
        Score.SetActive(true);
        HightScore.SetActive(false);
        trans.position = startPos;
        pressStart = false;
        loseGame = false;
        isMove = false;
        lController.platScore = 1;
        lController.playerScore = 0;
        lController.ResetPlats();
        isRevive = false;
        CountStart.transform.parent.parent.gameObject.SetActive(false);
        CountTimer = 5;
        ReplayButton.SetActive(false);
        uiManager.ShowObj(uiManager.GameMenu.transform.GetChild(2).gameObject);
        if (lController.WinPoint == 0) {
            uiManager.ShowHomeMenu();
        } else if (lController.gameMode == GameMode.Challenge) {
            uiManager.ShowChallengesMenu();
        }
        else if (lController.gameMode == GameMode.Stage) {
            uiManager.ShowStageMenu();
        }
    }

    /// <summary>
    /// Challenge win popup. It shows the RewardChallenge amount and offers only the challenges-menu
    /// button, pays the reward through ClaimReward and, when online, shows an interstitial.
    /// </summary>
    void ShowPopUpWhenWinChallenge () {
		GameObject popup = Instantiate (lController.PopUp2, Vector3.zero, Quaternion.identity);
		popup.transform.SetParent (GameObject.Find ("Canvas").transform);
		popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
        Transform images = popup.transform.GetChild(1);
        Transform infos = popup.transform.GetChild(2);
        Transform buttons = popup.transform.GetChild(3);

        images.GetChild(2).gameObject.SetActive(true);
        infos.GetChild(6).gameObject.SetActive(true);
        infos.GetChild(6).GetComponent<TextMeshProUGUI>().text = "You have got " + lController.RewardChallenge + " diamonds";
        //challenge button
        buttons.GetChild(4).gameObject.SetActive(true);
        buttons.GetChild(4).GetComponent<Button>().onClick.AddListener(() => uiManager.ShowChallengesMenu());
        buttons.GetChild(4).GetComponent<Button>().onClick.AddListener(() => TweenButton(popup));

        ClaimReward();

        if (Application.internetReachability != NetworkReachability.NotReachable) {
            AdManager.ShowInterstitial();
        }
    }

    /// <summary>
    /// TweenButton shrinks and fades the popup over half a second, then destroys it. A closing
    /// popup takes no more clicks.
    /// </summary>
    private void TweenButton (GameObject obj) {
        obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
        obj.GetComponent<RectTransform>().DOScale(0f, 0.5f).SetEase(Ease.InOutBack);
        obj.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).SetEase(Ease.InQuad).OnComplete(() => DesButton(obj));
    }

    /// <summary>
    /// Last step of TweenButton. It is also the only place diamondGet returns to zero, so the count
    /// in a loss popup covers everything since the last popup closed.
    /// </summary>
    private void DesButton(GameObject obj) {
        diamondGet = 0;
        Destroy(obj);
    }
}

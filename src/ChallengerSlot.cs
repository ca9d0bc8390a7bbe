/*
 * Shows one challenge entry. Awake finds the level controller and UI manager by object name and
 * takes its labels from fixed child positions. Each frame it rebuilds the description from the
 * condition at slotNumber and shows progress out of 12 steps as a percentage. Clicking an
 * unfinished challenge opens one pop-up that describes it. The pop-up's start button copies the
 * condition into the level controller and calls the UI manager's ShowOtherGame; its close button
 * tweens the pop-up away and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ChallengerSlot : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    /// <summary>
    /// Index into lcontroller.ChallengeCondList, set by ChallengeInv when it adds this component.
    /// </summary>
    public int slotNumber;
    Transform trans;
    LevelController lcontroller;
    TextMeshProUGUI id;
    TextMeshProUGUI percent;
    TextMeshProUGUI reward;
    private UIManager uiManager;

    private void Awake()
    {
        trans = transform;
        lcontroller = GameObject.Find("Level Controller").GetComponent<LevelController>();
        uiManager = GameObject.Find("UI Manager").GetComponent<UIManager>();

        // Child order is fixed: 0 is the description, 2 the reward and 3 the percentage.
        id = trans.GetChild(0).GetComponent<TextMeshProUGUI>();
        percent = trans.GetChild(3).GetComponent<TextMeshProUGUI>();
        reward = trans.GetChild(2).GetComponent<TextMeshProUGUI>();
        // Set once in Awake, so a later change to RewardChallenge shows only on a newly created
        // slot.
        reward.text = "+ " + lcontroller.RewardChallenge;
    }

    void OnEnable()
    {
        // Reopens this pop-up when this slot holds the challenge last started and the UI manager's
        // showPopUpwhenLose flag is set. Clearing the flag makes this happen once. eventData is
        // never read, so passing null is fine.
        if(lcontroller.challengeNumber == slotNumber && uiManager.showPopUpwhenLose)
        {
            OnPointerClick(null);
            uiManager.showPopUpwhenLose = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        ShowId();
        // posNumber counts finished steps out of 12. The arithmetic is integer, so the value is
        // truncated before Mathf.Round. Example: posNumber 5 gives 500 / 12 = 41, shown as "41%",
        // and 12 gives "100%".
        percent.text = Mathf.Round(lcontroller.ChallengeCondList[slotNumber].posNumber * 100 / 12) + "%";
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    /// <summary>
    /// Builds the label from three parts: the win-condition phrase with the target points, a
    /// play-type suffix and a camera suffix. Example: WinPoint 30, DontMissAnyDiamonds, FastMode
    /// and Invert give "Get 30 points and Don't miss any diamonds with fast mode (Invert)". Play
    /// types other than the three listed add no suffix.
    /// </summary>
    private void ShowId()
    {
        // At 12 or more steps the challenge counts as done, and only the completion text is shown.
        if (lcontroller.ChallengeCondList[slotNumber].posNumber >= 12)
        {
            id.text = "Challenge has Completed";
        }
        else
        {
            if (lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.GetPointNumber)
            {
                id.text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint + " points";
            }
            else if (lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.DontMissAnyDiamonds)
            {
                id.text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint +" points and Don't miss any diamonds";
            }
            else if(lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.DontTouchAnyDiamonds)
            {
                id.text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint +" points and Don’t touch any diamonds";
            }
            else if (lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.DontMissAnyPointBonus)
            {
                id.text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint +" points and Don't miss any perfect";
            }
            else if(lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.DontTouchAnyPointBonus)
            {
                id.text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint +" points and Don't do any perfect";
            }

            if (lcontroller.ChallengeCondList[slotNumber].playType == PlayType.MovingPlats)
            {
                id.text = id.text + " with moving platforms";
            }
            else if (lcontroller.ChallengeCondList[slotNumber].playType == PlayType.FastMode)
            {
                id.text = id.text + " with fast mode";
            }
            else if (lcontroller.ChallengeCondList[slotNumber].playType == PlayType.SlowMode)
            {
                id.text = id.text + " with slow mode";
            }

            if (lcontroller.ChallengeCondList[slotNumber].camType == CameraType.Normal)
            {
                id.text = id.text + " (Normal)";
            }
            else if (lcontroller.ChallengeCondList[slotNumber].camType == CameraType.Invert)
            {
                id.text = id.text + " (Invert)";
            }
            else if (lcontroller.ChallengeCondList[slotNumber].camType == CameraType.Ortho)
            {
                id.text = id.text + " (Ortho)";
            }
        }

    }

    /// <summary>
    /// A completed challenge ignores clicks. Otherwise a pop-up is created only when no object
    /// tagged "Pop Up" exists, so repeated clicks don't stack pop-ups while one is open or still
    /// fading out, as long as the prefab carries that tag.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (lcontroller.ChallengeCondList[slotNumber].posNumber >= 12)
        {

        }
        else
        {
            if (GameObject.FindGameObjectWithTag("Pop Up") == null)
            {
                GameObject popup = Instantiate(lcontroller.PopUp);
                // Parented under the object named Canvas and placed at its centre at half scale.
                popup.transform.SetParent(GameObject.Find("Canvas").transform);
                popup.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
                popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
                // Child 3 is the start button and child 4 the close button. Both lambdas capture
                // this popup instance, so each handler acts on its own pop-up.
                popup.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() => OnClick(popup));
                popup.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(() => TweenButton(popup));

                // Slots are numbered from 1 for display, so slotNumber 0 shows as "Challenge 1".
                popup.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "Challenge " + (slotNumber + 1);
                if (lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.GetPointNumber)
                {
                    popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint + " points";
                }
                else if (lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.DontMissAnyDiamonds)
                {
                    popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint + 
                        " points and Don't miss any diamonds";
                }
                else if (lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.DontTouchAnyDiamonds)
                {
                    popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint +
                        " points and Don’t touch any diamonds";
                }
                else if (lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.DontMissAnyPointBonus)
                {
                    popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint +
                        " points and Don't miss any perfect";
                }
                else if (lcontroller.ChallengeCondList[slotNumber].winCond == WinCondition.DontTouchAnyPointBonus)
                {
                    popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Get " + lcontroller.ChallengeCondList[slotNumber].WinPoint +
                        " points and Don't do any perfect";
                }

                // Appends the play-type suffix to the text set just above, worded as in ShowId.
                // The camera type goes to child 5 on its own, without brackets.
                if (lcontroller.ChallengeCondList[slotNumber].playType == PlayType.MovingPlats)
                {
                    popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text =
                        popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text + " with moving platforms";
                }
                else if (lcontroller.ChallengeCondList[slotNumber].playType == PlayType.FastMode)
                {
                    popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text =
                        popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text + " with fast mode";
                }
                else if (lcontroller.ChallengeCondList[slotNumber].playType == PlayType.SlowMode)
                {
                    popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text =
                        popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text + " with slow mode";
                }


                if (lcontroller.ChallengeCondList[slotNumber].camType == CameraType.Normal)
                {
                    popup.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = "Normal";
                }
                else if (lcontroller.ChallengeCondList[slotNumber].camType == CameraType.Invert)
                {
                    popup.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = "Invert";
                }
                else if (lcontroller.ChallengeCondList[slotNumber].camType == CameraType.Ortho)
                {
                    popup.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = "Ortho";
                }
            }
        }

    }

    /// <summary>
    /// Scale and fade run together for 0.5 s; the object is only destroyed after the fade
    /// finishes, and takes no more clicks meanwhile.
    /// </summary>
    private void TweenButton(GameObject obj)
    {
        // Both tweens start at once and last 0.5 s; only the fade's OnComplete removes the object,
        // so the scale tween ends as the object is destroyed.
        obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
        obj.GetComponent<RectTransform>().DOScale(0.0f, 0.5f).SetEase(Ease.InOutBack);

        obj.GetComponent<CanvasGroup>().DOFade(0.0f, 0.5f).SetEase(Ease.InQuad).OnComplete(() => DesButton(obj));
    }

    /// <summary>
    /// The pop-up is destroyed, so no closed pop-ups pile up and the tag lookup no longer finds it.
    /// </summary>
    private void DesButton(GameObject obj)
    {
        Destroy(obj);
    }


    /// <summary>
    /// Starts the chosen challenge. Game mode, challenge number and the four condition fields are
    /// copied into the level controller from this slot's entry before ShowOtherGame runs. The
    /// pop-up then closes through the same tween as the close button. OnEnable later checks
    /// challengeNumber to decide whether to reopen this pop-up.
    /// </summary>
    public void OnClick(GameObject obj)
    {
        lcontroller.gameMode = GameMode.Challenge;
        lcontroller.challengeNumber = slotNumber;
        lcontroller.playType = lcontroller.ChallengeCondList[slotNumber].playType;
        lcontroller.winCond = lcontroller.ChallengeCondList[slotNumber].winCond;
        lcontroller.WinPoint = lcontroller.ChallengeCondList[slotNumber].WinPoint;
        lcontroller.camType = lcontroller.ChallengeCondList[slotNumber].camType;
        uiManager.ShowOtherGame();

        TweenButton(obj);
    }

    void OnDisable()
    {

    }
}

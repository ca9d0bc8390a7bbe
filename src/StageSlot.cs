/*
 * Stage-select button for one stage, backed by LevelController.levelStages[slotNumber - 1], so
 * slotNumber is 1-based. Each frame it shows a lock icon, the stage number or an unlock icon,
 * depending on the stage's isLock and isBuy flags. A click opens a pop-up instantiated from
 * lcontroller.PopUp under the Canvas. For an unbought stage the pop-up offers a purchase with
 * diamonds; for a bought one it describes the win condition, play type and camera and offers to
 * start the stage. Pop-ups close through TweenButton, which destroys them after a fade.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StageSlot : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IEventSystemHandler
{
    public int slotNumber;
    private Transform trans;
    private LevelController lcontroller;
    private UIManager uiManager;
    private TextMeshProUGUI id;
    private Image lockIcon;

    private void Awake()
    {
        // Scene objects must be named exactly "Level Controller" and "UI Manager"; GameObject.Find
        // returns null otherwise and the GetComponent call would then throw.
        lcontroller = GameObject.Find("Level Controller").GetComponent<LevelController>();
        uiManager = GameObject.Find("UI Manager").GetComponent<UIManager>();
        trans = transform;
        // Child 0 is the number text and child 1 the lock image.
        id = trans.GetChild(0).GetComponent<TextMeshProUGUI>();
        lockIcon = trans.GetChild(1).GetComponent<Image>();
    }

    private void Update()
    {

        // Locked is checked first, so a stage with both flags set still shows the lock icon; an
        // unlocked but unbought stage shows the other icon.
        if (lcontroller.levelStages[slotNumber - 1].isLock)
        {
            id.enabled = false;
            lockIcon.enabled = true;
            lockIcon.sprite = Resources.Load<Sprite>("Lock icon/lock icon");
        }
        else if (lcontroller.levelStages[slotNumber - 1].isBuy)
        {
            id.enabled = true;
            id.text = slotNumber.ToString();
            lockIcon.enabled = false;
        }
        else
        {
            lockIcon.enabled = true;
            lockIcon.sprite = Resources.Load<Sprite>("Lock icon/lock enable");
            id.enabled = false;
        }
    }
    private void OnEnable()
    {
        // When uiManager.showPopUpwhenLose is set and this slot is the stage last chosen
        // (stageNumber), its pop-up opens once automatically and the flag is cleared. The event
        // data is never read, so null is accepted.
        if (lcontroller.stageNumber == slotNumber && uiManager.showPopUpwhenLose == true)
        {
            OnPointerClick(null);
            uiManager.showPopUpwhenLose = false;
        }
    }

    #region IPointerDownHandler implementation

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    #endregion

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks on locked stages are ignored, as is any click while an object tagged "Pop Up"
        // exists.
        if (lcontroller.levelStages [slotNumber - 1].isLock == false && GameObject.FindGameObjectWithTag("Pop Up") == null) 
        {
            // The pop-up's children are addressed by index: 1 title, 2 message, 3 confirm button,
            // 4 cancel button, 5 camera label, 6 close button.
            GameObject popup = Instantiate (lcontroller.PopUp);
            // SetParent keeps the world position by default, so local scale and position are set
            // afterwards: half size, centred in the Canvas.
            popup.transform.SetParent (GameObject.Find ("Canvas").transform);
            popup.GetComponent<RectTransform> ().localScale = new Vector3 (0.5f, 0.5f, 0.5f);
            popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
            popup.transform.GetChild (1).GetComponent<TextMeshProUGUI>().text = "Stage " + lcontroller.levelStages [slotNumber - 1].id;
        
            // Unbought stage: Yes attempts the purchase through BuyStage and No closes the pop-up.
            if (lcontroller.levelStages [slotNumber - 1].isBuy == false) 
            {
                // Listeners go onto this fresh instance, so each pop-up's buttons act for this
                // slot only.
                popup.transform.GetChild (3).GetComponent<Button> ().onClick.AddListener (() => BuyStage(popup));
                popup.transform.GetChild (4).GetComponent<Button> ().onClick.AddListener (() => TweenButton(popup));
                popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text = "Do you want to unlock stage (" + lcontroller.costUnlockStage + " diamonds)?";
                popup.transform.GetChild (5).GetComponent<TextMeshProUGUI>().text = string.Empty;
                popup.transform.GetChild (3).GetChild (0).GetComponent<TextMeshProUGUI>().text = "Yes";
                popup.transform.GetChild (4).GetChild (0).GetComponent<TextMeshProUGUI>().text = "No";
            } 
            else 
            {
                // Bought stage: confirm starts the stage through OnClick and cancel closes the
                // pop-up.
                popup.transform.GetChild (3).GetComponent<Button> ().onClick.AddListener (() => OnClick(popup));
                popup.transform.GetChild (4).GetComponent<Button> ().onClick.AddListener (() => TweenButton(popup));

                // The message is built in two steps: the win condition sets the text, then the
                // play type appends to it. For example, DontMissAnyDiamonds with FastMode gives
                // "Get N points and Don't miss any diamonds with fast mode". A win condition not
                // listed leaves the prefab's text.
                if (lcontroller.levelStages [slotNumber - 1].winCond == WinCondition.GetPointNumber) 
                {
                    popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text = "Get " +
                    lcontroller.levelStages [slotNumber - 1].WinPoint + " points";
                } else if (lcontroller.levelStages [slotNumber - 1].winCond == WinCondition.DontMissAnyDiamonds) {
                    popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text = "Get " +
                    lcontroller.levelStages [slotNumber - 1].WinPoint + " points and Don't miss any diamonds";
                } else if (lcontroller.levelStages [slotNumber - 1].winCond == WinCondition.DontTouchAnyDiamonds) {
                    popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text = "Get " +
                    lcontroller.levelStages [slotNumber - 1].WinPoint + " points and Don’t touch any diamonds";
                } else if (lcontroller.levelStages [slotNumber - 1].winCond == WinCondition.DontMissAnyPointBonus) {
                    popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text = "Get " +
                    lcontroller.levelStages [slotNumber - 1].WinPoint + " points and Don't miss any perfect";
                } else if (lcontroller.levelStages [slotNumber - 1].winCond == WinCondition.DontTouchAnyPointBonus) {
                    popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text = "Get " +
                    lcontroller.levelStages [slotNumber - 1].WinPoint + " points and Don't do any perfect";
                }

                // Play types not listed here append nothing.
                if (lcontroller.levelStages [slotNumber - 1].playType == PlayType.MovingPlats) {
                    popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text += " with moving platforms";
                } else if (lcontroller.levelStages [slotNumber - 1].playType == PlayType.FastMode) {
                    popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text += " with fast mode";
                } else if (lcontroller.levelStages [slotNumber - 1].playType == PlayType.SlowMode) {
                    popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text += " with slow mode";
                }

                // Child 5 names the camera type; other values leave it as the prefab has it.
                if (lcontroller.levelStages [slotNumber - 1].camType == CameraType.Normal) {
                    popup.transform.GetChild (5).GetComponent<TextMeshProUGUI>().text = "Normal";
                } else if (lcontroller.levelStages [slotNumber - 1].camType == CameraType.Invert) {
                    popup.transform.GetChild (5).GetComponent<TextMeshProUGUI>().text = "Invert";
                } else if (lcontroller.levelStages [slotNumber - 1].camType == CameraType.Ortho) {
                    popup.transform.GetChild (5).GetComponent<TextMeshProUGUI>().text = "Ortho";
                }
            }
        }
    }


    #endregion

    /// <summary>
    /// Shrinks and fades for 0.5 s, then destroys. The object needs a CanvasGroup; a closing pop-up
    /// takes no more clicks. Once destroyed the pop-up no longer blocks a new one.
    /// </summary>
    private void TweenButton(GameObject obj)
    {
        obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
        // Scale and fade run together for 0.5 s, and only the fade's completion destroys the
        // object.
        obj.GetComponent < RectTransform>().DOScale(0f, 0.5f).SetEase(Ease.InOutBack);
        obj.GetComponent < CanvasGroup>().DOFade(0f, 0.5f).SetEase(Ease.InQuad).OnComplete(() => DesButton(obj));
    }

    private void DesButton(GameObject obj)
    {
        Destroy(obj);
    }

    /// <summary>
    /// Notice-only pop-up: the Yes and No buttons (3, 4) are hidden and the close button (6) is
    /// shown and wired to TweenButton. It is created without the "Pop Up" tag check used on click.
    /// </summary>
    private void ShowPopUpNoDiamond(){
        GameObject popup = Instantiate (lcontroller.PopUp);
        popup.transform.SetParent (GameObject.Find ("Canvas").transform);
        popup.GetComponent<RectTransform> ().localScale = new Vector3 (0.5f, 0.5f, 0.5f);
        popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
        popup.transform.GetChild (1).GetComponent<TextMeshProUGUI>().text = "Stage " + lcontroller.levelStages [slotNumber - 1].id;
        popup.transform.GetChild (2).GetComponent<TextMeshProUGUI>().text = "You don't have enough Diamond";
        popup.transform.GetChild (5).GetComponent<TextMeshProUGUI>().text = string.Empty;
        popup.transform.GetChild (3).gameObject.SetActive(false);
        popup.transform.GetChild (4).gameObject.SetActive(false);
        popup.transform.GetChild (6).gameObject.SetActive(true);
        popup.transform.GetChild (6).transform.GetChild (0).GetComponent<TextMeshProUGUI>().text = "Close";
        popup.transform.GetChild (6).GetComponent<Button> ().onClick.AddListener (() => TweenButton(popup));

    }

    /// <summary>
    /// On enough diamonds it marks this stage bought, deducts costUnlockStage and unlocks the next
    /// stage; for example, slotNumber 3 buys index 2 and unlocks index 3. In both outcomes the
    /// asking pop-up closes and a result pop-up opens.
    /// </summary>
    private void BuyStage(GameObject obj)
    {
        if (lcontroller.Diamond >= lcontroller.costUnlockStage) 
        {
            lcontroller.levelStages [slotNumber - 1].isBuy = true;
            lcontroller.Diamond -= lcontroller.costUnlockStage;
            // For the last stage slotNumber equals Count, so there is no next stage to unlock.
            if (slotNumber < lcontroller.levelStages.Count) 
            {
                lcontroller.levelStages [slotNumber].isLock = false;
            }
            TweenButton (obj);
            PopUnlockStage ();
        } 
        else 
        {
            // The notice is created before the old pop-up starts closing, so both exist during the
            // 0.5 s fade.
            ShowPopUpNoDiamond();
            TweenButton(obj);
        }
    }

    /// <summary>
    /// Copies the chosen stage's settings into LevelController, hands over to
    /// uiManager.ShowOtherGame, then closes the pop-up.
    /// </summary>
    private void OnClick(GameObject obj)
    {
        lcontroller.gameMode = GameMode.Stage;
        // OnEnable compares against stageNumber when deciding whether to reopen this pop-up.
        lcontroller.stageNumber = slotNumber;
        lcontroller.playType = lcontroller.levelStages [slotNumber - 1].playType;
        lcontroller.winCond = lcontroller.levelStages [slotNumber - 1].winCond;
        lcontroller.WinPoint = lcontroller.levelStages [slotNumber - 1].WinPoint;
        lcontroller.camType = lcontroller.levelStages [slotNumber - 1].camType;

        uiManager.ShowOtherGame();
        TweenButton(obj);
    }
    /// <summary>
    /// Confirmation shown after a purchase, with the same button layout as the no-diamond notice.
    /// </summary>
    private void PopUnlockStage()
    {
        GameObject popup = Instantiate (lcontroller.PopUp);
        popup.transform.SetParent (GameObject.Find ("Canvas").transform);
        popup.GetComponent<RectTransform> ().localScale = new Vector3 (0.5f, 0.5f, 0.5f);
        popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
        popup.transform.GetChild (1).GetComponent<TextMeshProUGUI>().text = "Stage " + lcontroller.levelStages [slotNumber - 1].id;
        popup.transform.GetChild (3).gameObject.SetActive(false);
        popup.transform.GetChild (4).gameObject.SetActive(false);
        popup.transform.GetChild (6).gameObject.SetActive(true);
        popup.transform.GetChild (6).GetComponent<Button> ().onClick.AddListener (() => TweenButton(popup));
        popup.transform.GetChild (6).transform.GetChild (0).GetComponent<TextMeshProUGUI>().text = "Close";
        popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "You just unlocked stage" ;
        popup.transform.GetChild (5).GetComponent<TextMeshProUGUI>().text = string.Empty;

    }
}

/*
 * A clickable slot in the platform-skin shop, tied to one index of the level controller's
 * platList. Clicking an unlocked slot selects it: it stores the index in PlatType, loads the
 * prefab from Resources "Plat Models/<index>" and rebuilds the plats. Clicking a locked slot opens
 * a buy popup if Diamond covers costPlat, otherwise a popup with the price and buy button hidden.
 * Every frame Update drops the highlight when another slot is selected, and shows the cost badge
 * only while the slot is locked. The highlight, icon and cost objects are found by child index, so
 * the button's hierarchy order matters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
public class PlatsSlot : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    public Sprite pressIcon;
    public Sprite normalIcon;
    public int slotNumber;

    private Image targetGraphic;
    private Image platIcon;
    private Transform trans;
    private LevelController lcontroller;
    private GameObject costBG;
    private TextMeshProUGUI costTxt;
    private void Awake()
    {
        // Expects a scene object named exactly "Level Controller"; if none exists, Find returns
        // null and the GetComponent call throws.
        lcontroller = GameObject.Find("Level Controller").GetComponent<LevelController>();
        trans = transform;
        // The slot sits inside its button: the parent's Image is the highlight, parent child 0 is
        // the icon, and child 1 is the cost badge whose first child holds the price text.
        targetGraphic = trans.parent.GetComponent<Image>();
        platIcon = trans.parent.GetChild(0).GetComponent<Image>();
        costBG = trans.parent.GetChild(1).gameObject;
        costTxt = costBG.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

        // This only sets the highlight at start; Update turns it back to normalIcon whenever
        // PlatType names another slot.
        if (lcontroller.PlatType == slotNumber)
        {
            targetGraphic.sprite = pressIcon;
        }
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        // slotNumber indexes platList directly, so each slot number must be a valid index into
        // that list.
        if (lcontroller.platList[slotNumber].isUnlock)
        {
            // The other slots switch back to normalIcon on their next Update, because PlatType no
            // longer matches them.
            lcontroller.PlatType = slotNumber;
            targetGraphic.sprite = pressIcon;
            lcontroller.platPrefab = Resources.Load<GameObject>("Plat Models/" + slotNumber);
            lcontroller.ResetPlats();
        }
        else if(lcontroller.Diamond >= lcontroller.costPlat)
        {
            // Reached only for a locked slot with enough diamonds. For example, Diamond 100
            // against costPlat 100 opens the buy popup, while 99 falls through to ShowPopUp2.
            ShowPopUp();
        }    
        else
        {
            ShowPopUp2();
        }
       
    }

    #endregion
    private void Start()
    {
        // The icon is loaded from Resources "Plats/<slotNumber>". Start runs after every Awake in
        // the scene, so the numbering done by the parent at wake is already in place.
        platIcon.sprite = Resources.Load<Sprite>("Plats/" + slotNumber);
    }
    private void Update()
    {
        // Update never sets pressIcon; only the click handler and Awake do that.
        if (lcontroller.PlatType != slotNumber)
        {
            targetGraphic.sprite = normalIcon;
        }
        // The price is copied from costPlat every frame, so a change to the shared cost shows on
        // all locked slots.
        if (lcontroller.platList[slotNumber].isUnlock)
        {
            costBG.SetActive(false);
        }
        else
        {
            costBG.SetActive(true);
            costTxt.text = lcontroller.costPlat.ToString();
        }    
    }
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    void ShowPopUp()
    {
        // FindGameObjectWithTag only returns active objects. Closed popups are destroyed, so
        // they do not block a new one.
        if (GameObject.FindGameObjectWithTag("Pop Up") == null)
        {
            // The popup is parented to the object named "Canvas", shown at half scale and
            // centered. Its children are used by index: 1 is the image, 2 the price text, 3 close,
            // 4 buy.
            GameObject popup = Instantiate(lcontroller.PopUpBuy);
            popup.transform.SetParent(GameObject.Find("Canvas").transform);
            popup.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
            popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
            popup.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Plats/" + slotNumber);
            popup.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
            {
                TweenButton(popup);
            });
            popup.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = lcontroller.costPlat.ToString();
            // Buy gets two listeners, registered in this order: ClickBuy charges and unlocks, then
            // TweenButton closes the popup.
            popup.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickBuy();
            });
            popup.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(() =>
            {
                TweenButton(popup);
            });

        }
    }
    void ShowPopUp2()
    {
        if (GameObject.FindGameObjectWithTag("Pop Up") == null)
        {
            // Uses the same buy popup prefab. The image, price and buy button are hidden and child
            // 5 is shown, which leaves close as the only wired button.
            GameObject popup = Instantiate(lcontroller.PopUpBuy);
            popup.transform.SetParent(GameObject.Find("Canvas").transform);
            popup.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
            popup.GetComponent<RectTransform>().localPosition = Vector3.zero;
            popup.transform.GetChild(1).gameObject.SetActive(false);
            popup.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
            {
                TweenButton(popup);
            });
            popup.transform.GetChild(2).gameObject.SetActive(false);
            popup.transform.GetChild(4).gameObject.SetActive(false);
            popup.transform.GetChild(5).gameObject.SetActive(true);
        }
    }
    void ClickBuy()
    {
        // Deducts the price and unlocks the slot, but does not select it; selecting takes another
        // click. From the next frame, Update hides the cost badge. For example, 250 diamonds with
        // cost 100 leaves 150.
        lcontroller.Diamond -= lcontroller.costPlat;
        lcontroller.platList[slotNumber].isUnlock = true;
    }
    void TweenButton(GameObject obj)
    {
        // A closing popup takes no more clicks, so Buy charges once.
        obj.GetComponent<CanvasGroup>().blocksRaycasts = false;
        // Scale and fade run together for 0.5 s. Destruction is tied to the fade's completion, not
        // the scale's.
        obj.GetComponent<RectTransform>().DOScale(0, 0.5f).SetEase(Ease.InOutBack);
        obj.GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetEase(Ease.InQuad).OnComplete(() => DesButton(obj));
    }
    void DesButton(GameObject obj)
    {
        Destroy(obj);
    }
}

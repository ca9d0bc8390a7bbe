/*
 * One page indicator: clicking it jumps the linked SnapScrolling to its page, and every frame it
 * shows its 1-based number and switches colour and sprite by whether it is the selected page.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StagePageSlot : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IEventSystemHandler
{
    public SnapScrolling snapScroll;
    public int slotNumber;
    public Color cNormal;
    public Color cSelect;
    public Sprite sNormal;
    public Sprite sSelect;
    private TextMeshProUGUI id;
    private Image icon;
    private void Awake()
    {
        icon = GetComponent<Image>();
        id = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        // slotNumber is 0-based, as set by StagePageInv.
        id.text = (slotNumber + 1).ToString();
        if (slotNumber != snapScroll.selectedPanID)
        {
            id.color = cNormal;
            icon.sprite = sNormal;
        }
        else
        {
            id.color = cSelect;
            icon.sprite = sSelect;
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
    }

	public void OnPointerClick(PointerEventData data)
	{
        // slotNumber must be below snapScroll's page count, since selectedPage indexes pansPos
        // with it.
        snapScroll.selectedPage(slotNumber);
    }

}

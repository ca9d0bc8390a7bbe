/*
 * Records its rect's starting anchored position, which SnapScrolling offsets the row from, and
 * numbers each child StagePageSlot from 0 in order.
 */
using UnityEngine;

public class StagePageInv : MonoBehaviour
{
	private Transform trans;
    public Vector2 OriginalPos;

    private void Awake()
	{
		trans = transform;
        OriginalPos = base.GetComponent<RectTransform>().anchoredPosition;
		fillNumbertoAllpage();
    }
	private void fillNumbertoAllpage()
	{
		for (int i = 0; i < trans.childCount; i++)
		{
			trans.GetChild(i).GetComponent<StagePageSlot>().slotNumber = i;
		}
	}
}

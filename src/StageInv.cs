/*
 * Adds a StageSlot to each child's first child and numbers it globally from 1, assuming
 * equal-sized pages; page 2 with 10 children gives 11–20.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StageInv : MonoBehaviour
{
	private Transform trans;
	public int pageNumber;

	private void Awake()
	{
		trans = base.transform;
		CheckandFillChildren();
	}

	private void CheckandFillChildren()
	{
		for (int i = 0; i < trans.childCount; i++)
		{
			trans.GetChild(i).GetChild(0).gameObject.AddComponent<StageSlot>();
			trans.GetChild(i).GetChild(0).GetComponent<StageSlot>().slotNumber = i + 1 + trans.childCount * (this.pageNumber - 1);
		}
	}
}

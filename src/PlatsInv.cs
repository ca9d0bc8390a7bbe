/*
 * At wake, gives the PlatsSlot on each child's third child that child's index as slotNumber, so
 * slots follow sibling order.
 */
using UnityEngine;

public class PlatsInv : MonoBehaviour
{
    Transform trans;
    private void Awake()
    {
        trans = transform;
        CheckandFillChildren();
    }

    void CheckandFillChildren()
    {
        for (int i = 0; i < trans.childCount; i++)
        {      
            trans.GetChild(i).GetChild(2).GetComponent<PlatsSlot>().slotNumber = i;
        }

    }
}

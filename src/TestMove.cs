/*
 * Drags the object toward a single moving touch, projecting the pointer to the object's screen
 * depth.
 */
using UnityEngine;

public class TestMove : MonoBehaviour
{
    private Vector3 mousePos;
	private Transform trans;

	private void Start()
	{
		trans = transform;
	}

	private void Update()
	{
        Vector3 v = Camera.main.WorldToScreenPoint(this.gameObject.transform.position);
        this.mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, v.z));

        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            // The lerp factor is 1 / distance, so each frame moves the object about one world unit
            // closer. Lerp clamps the factor to 1, so within one unit the object lands on the
            // pointer.
            trans.position = Vector3.Lerp(trans.position, mousePos, (1f / (Vector3.Distance(trans.position, mousePos))));
        }
    }
}

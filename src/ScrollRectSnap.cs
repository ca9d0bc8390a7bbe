/*
 * Snaps a horizontally scrolling panel to the button nearest a center marker, and wraps buttons
 * around so the carousel never runs out. Every frame, Update measures each button's world-x gap
 * from center. Any button farther than offSet is moved by the full strip width (count × spacing)
 * to the other end. Update then finds the closest button and, unless a drag is active, eases the
 * panel toward it. StartDrag and EndDrag must be wired to drag events to pause snapping. NextPage
 * and PreviousPage jump the panel in fixed steps of 380 units and cycle startButton through
 * 1..count.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnap : MonoBehaviour
{
    public RectTransform panel;
    public RectTransform[] bttn;
    public RectTransform center;

    public float[] distance;
    public float[] distReposition;
    private bool dragging = false;
    private int bttnDistance;
    private int minButtonNum;
    private int bttnLength;

    public int offSet;
    public int startButton = 1;

    void Start()
    {
        bttnLength = bttn.Length;
        distance = new float[bttnLength];
        distReposition = new float[bttnLength];
        //get distance
        bttnDistance = (int)Mathf.Abs(bttn[1].anchoredPosition.x - bttn[0].anchoredPosition.x);
        // Page n sits at x = -(n-1)*380; for example, startButton 3 gives -760. The 380 step is a
        // constant and is not derived from bttnDistance.
        panel.anchoredPosition = new Vector2((startButton - 1) * -(300 + 80), 0);
    }
    void Update()
    {
        for (int i = 0; i < bttn.Length; i++)
        {
            distReposition[i] = center.GetComponent<RectTransform>().position.x - bttn[i].GetComponent<RectTransform>().position.x;
            distance[i] = Mathf.Abs(distReposition[i]);

            // A positive gap means the button is left of center. Past offSet it jumps right by the
            // whole strip; for example, 5 buttons 380 apart move 1900. The block below mirrors
            // this leftward.
            if (distReposition[i] > offSet)
            {
                float curX = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(curX + (bttnLength * bttnDistance), curY);
                bttn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }
            if (distReposition[i] < -offSet)
            {
                float curX = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(curX - (bttnLength * bttnDistance), curY);
                bttn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }
        }
        // On a tie, the loop keeps overwriting, so the highest matching index wins.
        float minDistance = Mathf.Min(distance);

        for (int a = 0; a < bttn.Length; a++)
        {
            if (minDistance == distance[a])
            {
                minButtonNum = a;
            }
        }

        if (!dragging)
        {
            // Targets the negative of the button's anchored x, which brings that button to the
            // panel's origin. The cast truncates any fraction.
            LertToBttn(-(int)bttn[minButtonNum].anchoredPosition.x);
        }


    }

    void LertToBttn(int position)
    {
        // Each frame closes a deltaTime*10 share of the remaining gap, about 17% at 60 fps. The
        // approach is exponential and only nears the target.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);
        panel.anchoredPosition = newPosition;
    }

    public void StartDrag()
    {
        dragging = true;
    }
    public void EndDrag()
    {
        dragging = false;
    }

    public void NextPage()
    {
        startButton++;
        // Wraps past the last button back to 1; PreviousPage wraps below 1 to the count.
        if (startButton > bttn.Length)
        {
            startButton = 1;
        }
        panel.anchoredPosition = new Vector2((startButton - 1) * -(300 + 80), 0);
    }

    public void PreviousPage()
    {
        startButton--;
        if (startButton < 1)
        {
            startButton = bttnLength;
        }
        panel.anchoredPosition = new Vector2((startButton - 1) * -(300 + 80), 0);
    }
}

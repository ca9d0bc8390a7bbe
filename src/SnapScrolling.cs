/*
 * Snaps a horizontal ScrollRect's content to the nearest child page and shifts the scrollPage
 * indicator row for pages past index 4. Start records each child's negated local x as the content
 * offset for that page. FixedUpdate picks the nearest offset and, when no drag is flagged and
 * speed is under 380, sets the content straight onto it. NextPage, PreviousPage and selectedPage
 * set the page directly. The selected index is written to the PlayerPrefs key "Page" on focus
 * change, pause, quit and disable, and LoadPage restores it at 380 units per page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SnapScrolling : MonoBehaviour
{
	[Range(0f, 20f)]
	public int snapSpeed;
	public UnityEngine.UI.ScrollRect scrollRect;
	public RectTransform scrollPage;
	private GameObject[] instPans;
	private Vector2[] pansPos;
	private Transform trans;
	private RectTransform contentRect;
	private Vector2 contentVector;
	private Vector2 contentVector2;
	public int selectedPanID;
	private bool isScrolling;
	private AudioSource sound;
	public AudioClip scrollPageSound;

	private void OnEnable()
	{
		contentRect = base.GetComponent<RectTransform>();
		LoadPage();
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		PlayerPrefs.SetInt("Page", selectedPanID);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		PlayerPrefs.SetInt("Page", selectedPanID);
	}

	private void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("Page", selectedPanID);
	}

	private void OnDisable()
	{
		PlayerPrefs.SetInt("Page", selectedPanID);
	}

	private void Awake()
	{
		trans = transform;
		sound = GetComponent<AudioSource>();
	}

	private void Start()
	{
		instPans = new GameObject[trans.childCount];
		pansPos = new Vector2[trans.childCount];
		for (int i = 0; i < trans.childCount; i++)
		{
			instPans[i] = trans.GetChild(i).gameObject;
			// For example, a child at local x 760 gives offset -760, which becomes the content's
			// anchoredPosition.x when that page is selected.
			pansPos[i] = -instPans[i].transform.localPosition;
		}
		// LoadPage runs again 0.02 s after Start, in addition to the call OnEnable made before
		// Start.
		Invoke("LoadPage", 0.02f);
	}

	private void LoadPage()
	{
		// Each page is taken as 380 units wide, so saved page 2 gives x = -760; with no saved key
		// the default is page 0.
		contentRect.anchoredPosition = new Vector2(PlayerPrefs.GetInt("Page", 0)*-380, contentRect.anchoredPosition.y);
	}

	private void FixedUpdate()
	{
		// Nearest page by horizontal distance; on a tie the lower index wins because the
		// comparison is strict.
		float minDistance = float.MaxValue;
		for (int i = 0; i < trans.childCount; i++)
		{
			float distance = Mathf.Abs(contentRect.anchoredPosition.x - pansPos[i].x);
			if (distance < minDistance)
			{
				minDistance = distance;
				selectedPanID = i;
			}
		}
		if (scrollRect.velocity.x != 0f)
		{
				// This runs only while the content is moving, and only from index 4 on. The row
				// sits at OriginalPos.x minus 34.5 for each index past 4, so index 6 gives
				// OriginalPos.x - 69, and lower indices leave the row where it is.
				if (selectedPanID >= 4)
				{
					contentVector2.x = Mathf.SmoothStep(scrollPage.anchoredPosition.x, scrollPage.GetComponent<StagePageInv>().OriginalPos.x + -34.50f * (selectedPanID - 4), 5 * snapSpeed * Time.fixedDeltaTime);

					scrollPage.anchoredPosition = new Vector2(scrollPage.GetComponent<StagePageInv>().OriginalPos.x + -34.50f * (selectedPanID - 4), scrollPage.anchoredPosition.y);
				}
		}
		float scrollSpeed = Mathf.Abs(scrollRect.velocity.x);
		// Below 380 units/s with no drag flagged, inertia is switched off and the content is
		// placed exactly on the nearest page.
		if (scrollSpeed < 380 && !isScrolling)
		{
			scrollRect.inertia = false;
		}
		if (!isScrolling && scrollSpeed < 380)
		{
			contentVector.x = Mathf.SmoothStep(contentRect.anchoredPosition.x, pansPos[selectedPanID].x, snapSpeed * Time.fixedDeltaTime);
			contentRect.anchoredPosition = new Vector2(pansPos[selectedPanID].x, contentRect.anchoredPosition.y);
		}
	}

	/// <summary>
	/// Passing true suspends snapping in FixedUpdate and turns inertia back on; false lets
	/// FixedUpdate snap again.
	/// </summary>
	public void Scrolling(bool scroll)
	{
		isScrolling = scroll;
		if (scroll)
		{
			scrollRect.inertia = true;
		}
	}

	public void NextPage()
	{
		// Clamps at the last page, so NextPage on the last page just re-places it.
		if(++selectedPanID >= pansPos.Length)
        {
			selectedPanID = pansPos.Length-1;
        }
		if (selectedPanID >= 4)
		{
			contentVector2.x = Mathf.SmoothStep(scrollPage.anchoredPosition.x, scrollPage.GetComponent<StagePageInv>().OriginalPos.x + -34.50f * (selectedPanID - 4), 5 * snapSpeed * Time.fixedDeltaTime);

			 scrollPage.anchoredPosition = new Vector2(scrollPage.GetComponent<StagePageInv>().OriginalPos.x + -34.50f * (selectedPanID - 4), scrollPage.anchoredPosition.y);

		}
		contentVector.x = pansPos[selectedPanID].x;
		contentRect.anchoredPosition = new Vector2(contentVector.x, contentRect.anchoredPosition.y);
	}

	public void PreviousPage()
	{
		// Clamps at page 0.
		if(--selectedPanID < 0)
        {
			selectedPanID = 0;
        }
		if (selectedPanID >= 4)
		{
			contentVector2.x = Mathf.SmoothStep(scrollPage.anchoredPosition.x, scrollPage.GetComponent<StagePageInv>().OriginalPos.x + -34.50f * (selectedPanID - 4), 5 * snapSpeed * Time.fixedDeltaTime);

			 scrollPage.anchoredPosition = new Vector2(scrollPage.GetComponent<StagePageInv>().OriginalPos.x + -34.50f * (selectedPanID - 4), scrollPage.anchoredPosition.y);
		}
		contentVector.x = pansPos[selectedPanID].x;
		contentRect.anchoredPosition = new Vector2(contentVector.x, contentRect.anchoredPosition.y);
	}

	public void selectedPage (int page)
	{
		// page must be a valid index into pansPos, since it is used unchecked below.
		selectedPanID = page;
		// The indicator row is offset as in NextPage, and back at its rest position below page 5.
		scrollPage.anchoredPosition = new Vector2(scrollPage.GetComponent<StagePageInv>().OriginalPos.x + -34.50f * Math.Max(selectedPanID - 4, 0), scrollPage.anchoredPosition.y);
		contentVector.x = pansPos[selectedPanID].x;
		contentRect.anchoredPosition = new Vector2(contentVector.x, contentRect.anchoredPosition.y);
	}
}

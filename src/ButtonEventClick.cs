/*
 * Drives a text button's look from pointer events. Hovering shows the highlight object and tints
 * the label, and pressing shows the press object and tints it. Leaving or releasing hides that
 * object again and puts back the label colour captured at wake-up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEventClick : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public GameObject hightlightButton;
    public GameObject pressButton;
    public Color textColor;
    public TMPro.TextMeshProUGUI txtscript;

    private Color originalColor; 

    private void Awake()
    {
        // Captured once, before any pointer event, so each restore returns to the colour set in
        // the scene rather than to textColor.
        originalColor = txtscript.color;
    }

    public void OnPointerClick(PointerEventData data)
    {
        
    }

    public void OnPointerEnter(PointerEventData data)
    {
        hightlightButton.SetActive(true);
        txtscript.color = textColor;
    }

    public void OnPointerExit(PointerEventData data)
    {
        hightlightButton.SetActive(false);
        txtscript.color = originalColor;
    }

    public void OnPointerDown(PointerEventData data)
    {
        pressButton.SetActive(true);
        txtscript.color = textColor;
    }

    public void OnPointerUp(PointerEventData data)
    {
        pressButton.SetActive(false);
        txtscript.color = originalColor;

    }

    /// <summary>
    /// Hides the press object and restores the colour, so a button disabled while held does not
    /// come back looking pressed.
    /// </summary>
    private void OnDisable()
    {
        pressButton.SetActive(false);
        txtscript.color = originalColor;
    }

}

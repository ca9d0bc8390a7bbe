/*
 * A click gives this label the highlight colour and resets a second label to the normal colour, so
 * the label clicked last stands out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEventClick4 : MonoBehaviour, IPointerClickHandler
{
    public Color HightlighttextColor;
    public Color NormaltextColor;
    public TMPro.TextMeshProUGUI txtscript;
    public TMPro.TextMeshProUGUI Othertxtscript;

    private Color OriginalColor;

    private void Awake()
    {
        OriginalColor = txtscript.color;
    }

    public void OnPointerClick(PointerEventData data)
    {
        txtscript.color = HightlighttextColor;
        Othertxtscript.color = NormaltextColor;
    }


    /// <summary>
    /// Only this button's own label is restored; the other label keeps its colour.
    /// </summary>
    private void OnDisable()
    {
        txtscript.color = OriginalColor;
    }

}

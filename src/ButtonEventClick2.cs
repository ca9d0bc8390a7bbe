/*
 * Swaps an Image's sprite only while a pointer is held on the object: pressIcon on press,
 * normalIcon on release. The click, enter and exit handlers and the lifecycle methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEventClick2 : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public Sprite pressIcon;
    public Sprite normalIcon;
    public Image targetGraphic;
    // Use this for initialization
    private void Awake()
    {
       
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPointerClick(PointerEventData data)
    {

    }

    public void OnPointerEnter(PointerEventData data)
    {
    }

    public void OnPointerExit(PointerEventData data)
    {
    }

    public void OnPointerDown(PointerEventData data)
    {
        targetGraphic.sprite = pressIcon;
    }

    /// <summary>
    /// Release sets normalIcon whatever sprite the Image showed before the press.
    /// </summary>
    public void OnPointerUp(PointerEventData data)
    {
        targetGraphic.sprite = normalIcon;
    }

}

/*
 * Toggle button for one of two settings, music or vibration, stored on a shared Database
 * component. Awake fetches the Database by tag, and Unity runs Awake before OnEnable, so
 * ChangeSprite can read it each time the object is shown. ChangeSprite only mirrors the stored
 * flag onto the icon and the optional parent icon. Check runs on each click, flips the flag and
 * sets the opposite sprites in the same step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ButtonEventClick3 : MonoBehaviour, IPointerClickHandler
{
    public Sprite On;
    public Sprite Off;
    /// <summary>
    /// When false, parentIcon and both Parent sprites are never touched, so they may stay unset.
    /// </summary>
    public bool hasParent;
    public Sprite ParentOn;
    public Sprite ParentOff;
    public Image icon;
    public Image parentIcon;
    /// <summary>
    /// Music is tested first, so a button with both Music and Vibrate set acts only on music; with
    /// neither set, enabling and clicking change nothing.
    /// </summary>
    public bool Music;
    public bool Vibrate;
    private Database database;

    void OnEnable()
    {
        ChangeSprite();
    }

    void Awake()
    {
        database = GameObject.FindGameObjectWithTag("Database").GetComponent<Database>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Check();
    }

    void ChangeSprite()
    {
        if (Music)
        {
            if (database.isMusic)
            {
                icon.sprite = On;
                if (hasParent)
                {
                    parentIcon.sprite = ParentOn;
                }
            }

            else
            {
                icon.sprite = Off;
                if (hasParent)
                {
                    parentIcon.sprite = ParentOff;
                }
            }
        }

        else if (Vibrate)
        {
            if (database.isVibrate)
            {
                icon.sprite = On;
                if (hasParent)
                {
                    parentIcon.sprite = ParentOn;
                }
            }
            else
            {
                icon.sprite = Off;
                if (hasParent)
                {
                    parentIcon.sprite = ParentOff;
                }
            }
        }
    }

    void Check()
    {
        if (Music)
        {
            // Example: isMusic is true before the click, so the icons switch to Off and the flag
            // becomes false; a second click reverses both.
            if (database.isMusic)
            {
                icon.sprite = Off;
                if (hasParent)
                {
                    parentIcon.sprite = ParentOff;
                }
                database.isMusic = false;
            }
            else
            {
                icon.sprite = On;
                if (hasParent)
                {
                    parentIcon.sprite = ParentOn;
                }
                database.isMusic = true;
            }
        }

        else if (Vibrate)
        {
            if (database.isVibrate)
            {
                icon.sprite = Off;
                if (hasParent)
                {
                    parentIcon.sprite = ParentOff;
                }
                database.isVibrate = false;
            }
            else
            {
                icon.sprite = On;
                if (hasParent)
                {
                    parentIcon.sprite = ParentOn;
                }
                database.isVibrate = true;
            }
        }
    }
}

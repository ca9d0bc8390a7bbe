/*
 * Flashes a UI image on each enable: it tweens to opaque white over duration and asks the ball
 * controller to show its lose pop-up. It then fades back to transparent over the same duration and
 * deactivates itself, so the next enable replays the flash.
 */
using UnityEngine;
using DG.Tweening;

public class FadeOutScript : MonoBehaviour
{
    private UnityEngine.UI.Image image;
    public float duration;
    public BallController ballController;

    // Use this for initialization
    void Awake()
    {
        image = GetComponent<UnityEngine.UI.Image>();
    }

    void OnEnable()
    {
        image.DOColor(new Color(1f, 1f, 1f, 1f), duration).OnComplete(FadeOut);
    }

    public void FadeOut()
    {
        ballController.ShowPopUpWhenLose();
        image.DOColor(new Color(1f, 1f, 1f, 0f), duration).OnComplete(Disable);
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }  
}

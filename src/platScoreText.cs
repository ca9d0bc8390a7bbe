/*
 * A floating score label. On spawn it rises 3 units, grows from zero and fades out over one
 * second, then destroys itself. While the ball is started, the label follows the ball in z, and it
 * removes itself early once the game is won or lost.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class platScoreText : MonoBehaviour
{
    public TextMeshPro txt;
    public BallController ball;
    private void Awake()
    {
        txt = GetComponent<TextMeshPro>();
        ball = GameObject.Find("Player").GetComponent<BallController>();
    }
    private void Update()
    {
        if (ball.pressStart)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, ball.transform.position.z);
        }
        if (ball.loseGame || ball.winGame)
        {
            Des();
        }
    }
    private void Start()
    {
        
        transform.DOMoveY(3, 1).SetRelative();
        txt.DOScale(0, 1).From();
        GetComponent<TextMeshPro>().DOFade(0, 1).SetEase(Ease.InBack).OnComplete(Des);
    }
    void Des()
    {
        Destroy(gameObject);
    }
}

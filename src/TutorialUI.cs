/*
 * Slides the rect between local x -320 and 320, one second each way, with two tweens that start
 * each other on completion; disabling kills the tween and resets x to -320.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialUI : MonoBehaviour
{
	private RectTransform trans;
	private Tweener tween;

	private void OnEnable()
	{
		trans = GetComponent<RectTransform> ();
		this.RePlay ();
	}
	private void ReBack()
	{
		this.tween = trans.DOLocalMoveX(-320f, 1f, false).SetEase(Ease.Linear).OnComplete(RePlay);
	}

	private void RePlay()
	{
		this.tween = trans.DOLocalMoveX(320f, 1f, false).SetEase(Ease.Linear).OnComplete(ReBack);
	}

	private void OnDisable()
	{
		if (tween.IsPlaying ()) {
			tween.Kill ();
		}
		trans.localPosition = new Vector2 (-320f, trans.localPosition.y);
	}
}

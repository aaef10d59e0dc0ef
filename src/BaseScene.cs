using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of the menu pages: the page pops in when shown and shrinks away when hidden.
/// </summary>
public class BaseScene : MonoBehaviour
{
	/// <summary>
	/// Activates the page and scales it up from 0.9; a show or hide still running is dropped.
	/// </summary>
	public void ShowAnimation()
	{
		gameObject.SetActive(true);
		transform.DOKill();
		transform.localScale = new Vector3(0.9f, 0.9f, 1f);
		transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack).OnComplete(OnShowAnimationEnd);
	}

	protected virtual void OnShowAnimationEnd()
	{
	}

	/// <summary>
	/// Scales the page down over duration, deactivates it, then calls back.
	/// </summary>
	public void HideAnimation(Action callback, float duration = 0.2f)
	{
		transform.DOKill();
		transform.DOScale(0.9f, duration).OnComplete(() =>
		{
			gameObject.SetActive(false);
			callback();
		});
	}
}

/*
 * Fades a curtain image in or out by tweening its colour between two inspector colours over 0.2
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class Curtain : MonoBehaviour
{
	public static Curtain Instance;

	public Color VisibleColor;
	public Color NotVisibleColor;

	public Image CurtainImage;

	void Awake()
	{
		// Each Awake overwrites Instance.
		Instance = this;
	}

	public void ShowCurtain() {
		CurtainImage.DOColor(VisibleColor, 0.2f).SetEase(Ease.OutQuad);
	}

	public void HideCurtain() {
		CurtainImage.DOColor(NotVisibleColor, 0.2f).SetEase(Ease.InQuad);
	}
}

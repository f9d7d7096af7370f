/*
 * Runs the box timer button. While GroundManager reports room, Update advances a timer, fills the
 * image by the elapsed fraction, shows whole seconds left, and drops a box at BoxTime with a roll
 * for a mystery box. When the field is full, the timer stays at zero and the full indicators show.
 * Taps add time and pulse this button and the purchase button, and purchases refresh the bonus
 * labels.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BoxButton : MonoBehaviour
{
	private float currentBoxTime;
	private const float mysteryBoxFrequency = 0.08f;
	public Image filledBoxImage;

	public TextMeshProUGUI CounterText;
	public TextMeshProUGUI MysteryInfoText;
	public TextMeshProUGUI LevelInfoText;

	public Sprite BoxSprite;
	public Sprite BoxFullSprite;

	public Image SlotsFullImage;

	public Transform IapButton;

	private float clickTime = 1f; //скорость заполнения при клике

	public delegate void BoxButtonTapped ();
	public static event BoxButtonTapped OnBoxButtonTapped;

	/// <summary>
	/// Seconds per box are the current case's Seconds times FasterCasesMultiplier, for example 10 ×
	/// 0.5 = 5.
	/// </summary>
	public static float BoxTime
	{
		get
		{ 
			return Cases.Instance.cases[GlobalManager.Instance.CaseNumber].Seconds*GlobalManager.Instance.FasterCasesMultiplier; //only fster cases now		
		}
	}

	/// <summary>
	/// The mystery chance per drop depends on item level and is scaled by MysteryMultiplier, so
	/// level 4 with 1.5 gives 0.075. Levels 0, 1 and any unlisted level use 0.08.
	/// </summary>
	private float MysteryBoxFrequency
	{
		get
		{ 
			float m;
			switch (ShopManager.Instance.MaxItemLevel)
			{
				case 0:
				case 1:
				default:
					m = mysteryBoxFrequency;
					break;

				case 2:
				case 3:
					m = 0.04f;
					break;

				case 4:
					m = 0.05f;
					break;

				case 5:
					m = 0.06f;
					break; 

				case 6:
					m = 0.07f;
					break;
			}

			return m * GlobalManager.Instance.MysteryMultiplier;
		}
	}

	/// <summary>
	/// Mystery boxes drop only at item level 3 or higher, whatever MysteryBoxFrequency returns.
	/// </summary>
	public bool MysteryBoxAvailable
	{
		get
		{
			return ShopManager.Instance.MaxItemLevel >= 3;
		}
	}

	void OnEnable()
	{
		Purchaser.OnIAPDone += Purchaser_OnIAPDone;
		SetupIapInfo();
	}

	void OnDisable()
	{
		Purchaser.OnIAPDone -= Purchaser_OnIAPDone;
	}

	void Update()
	{
		//box dropping 

		//if field is full
		if (!GroundManager.Instance.CanDropBox())
		{
			currentBoxTime = 0;
			filledBoxImage.fillAmount = 1;
			CounterText.text = Mathf.Max(Mathf.Ceil(BoxTime - currentBoxTime), 0).ToString();
			filledBoxImage.sprite = BoxFullSprite;
			SlotsFullImage.enabled = true;
		}
		else
		{
			filledBoxImage.sprite = BoxSprite;	
			SlotsFullImage.enabled = false;
			currentBoxTime += Time.deltaTime;

			filledBoxImage.fillAmount = currentBoxTime / BoxTime;
			CounterText.text = Mathf.Max(Mathf.Ceil(BoxTime - currentBoxTime), 0).ToString();

			// When the timer reaches BoxTime, a tier-0 box drops and the timer restarts from zero,
			// dropping any excess.
			if (currentBoxTime >= BoxTime && GroundManager.Instance.CanDropBox())
			{
				bool mystery = UnityEngine.Random.value < MysteryBoxFrequency && MysteryBoxAvailable;
				GroundManager.Instance.DropBox(0, mystery);
				currentBoxTime = 0;
			}
		}
	}

	/// <summary>
	/// A tap adds clickTime seconds. The sound and event fire only while the timer is below BoxTime
	/// and a listener exists. The drop itself waits for the next Update.
	/// </summary>
	public void Click()
	{
		currentBoxTime += clickTime;

		if (currentBoxTime < BoxTime)
		{
			if (OnBoxButtonTapped != null)
			{
				SfxManager.Instance.BoxButtonTouch.Play();
				OnBoxButtonTapped.Invoke();
			}
		}

		transform.DOKill(true);

		Sequence s = DOTween.Sequence();
		s.Append(transform.DOScale(Vector3.one * 1.05f, 0.1f).SetEase(Ease.OutQuad));
		s.Append(transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.InQuad));

		IapButton.DOKill(true);
		Sequence b = DOTween.Sequence();
		b.Append(IapButton.DOScale(Vector3.one * 0.98f, 0.1f).SetEase(Ease.OutQuad));
		b.Append(IapButton.DOScale(Vector3.one, 0.1f).SetEase(Ease.InQuad));
	}

	void SetupIapInfo()
	{
		// A MysteryMultiplier of 1.25 shows "+25%", and a BetterCases of 1 shows "X2".
		MysteryInfoText.text = string.Format("+{0}%",(GlobalManager.Instance.MysteryMultiplier -1)*100);
		LevelInfoText.text = string.Format("X{0}",GlobalManager.Instance.BetterCases+1);
	}

	private void Purchaser_OnIAPDone (string productName)
	{
		SetupIapInfo();
	}
}

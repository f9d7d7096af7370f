/*
 * A pooled tile occupant that falls onto a tile and opens into a weapon when touched. A regular
 * box plays a sound, disables its collider and opens a pooled weapon on its tile, then shrinks and
 * deactivates itself. A mystery box instead raises OnMysteryBoxOpened and is finished through
 * Open(int) with a chosen tier. The opening flag lets the case-closing event deactivate a box
 * caught mid-open.
 */
using UnityEngine;
using DG.Tweening;
using HedgehogTeam.EasyTouch;

public class Box : Occupied
{
	public SpriteRenderer Image;

	public Sprite NormalBox;
	public Sprite MysteryBox;

	[HideInInspector]
	public bool IsMystery;

	[HideInInspector]
	public int Tier;

	public Color NotVisible;
	public Color Visible;

	private bool opening;

	public delegate void MysteryBoxOpened (Box box);
	public static event MysteryBoxOpened OnMysteryBoxOpened;

	void OnEnable ()
	{
		EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
		GuiManager.OnClosingCase += GuiManager_OnClosingCase;
	}
		
	void OnDisable()
	{
		EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
		GuiManager.OnClosingCase -= GuiManager_OnClosingCase;
	}

	private void GuiManager_OnClosingCase()
	{
		//if in the process of opening the box, to prevent collider-single-click issue
		if(opening)
			gameObject.SetActive(false);
	}

	/// <summary>
	/// Only a touch whose picked object is this box's own GameObject opens it.
	/// </summary>
	void EasyTouch_On_TouchStart(Gesture gesture)
	{
		if (gesture.pickedObject == null)
			return;

		if (gesture.pickedObject != gameObject)
			return;

		Open();
	}
		
	static TweenCallback dr, ds;
	/// <summary>
	/// Resets a pooled box and places it on tile t. It clears opening, completes running tweens,
	/// re-enables the collider, drops the sprite from 20 local units above with a 0.5 s bounce and
	/// fades it in. DropSilently does the same without the drop sound.
	/// </summary>
	public void DropOn(Tile t, int tier, bool isMystery = false)
	{
		IsMystery = isMystery;
		opening = false;
		Image.sprite = isMystery ? MysteryBox : WeaponsBase.Instance.CaseImage;

		transform.DOKill(true);
		GetComponent<BoxCollider2D>().enabled = true;
		transform.localScale = Vector3.one;
		gameObject.transform.position = t.transform.position;
		Image.transform.localPosition = Vector3.up * 20f;
		Image.transform.DOMove(t.transform.position, 0.5f).SetEase(Ease.OutBounce);
			
		// CurrentTile comes from a collider on layer 8 within radius 1 of the box, while t is the
		// tile marked occupied.
		Collider2D col = Physics2D.OverlapCircle (transform.position, 1f, 1 << 8);
		CurrentTile = col.GetComponent<Tile> ();
		gameObject.SetActive (true);
		t.IsOccupied = true;
		Tier = tier;
		Image.color = NotVisible;
		Image.DOColor(Visible, 0.2f).SetEase(Ease.InQuad);
		SfxManager.Instance.BoxDrop.Play();
	}

	public void DropSilently(Tile t, int tier, bool isMystery)
	{
		IsMystery = isMystery;
		opening = false;
		Image.sprite = isMystery ? MysteryBox : WeaponsBase.Instance.CaseImage;

		transform.DOKill(true);
		GetComponent<BoxCollider2D>().enabled = true;
		transform.localScale = Vector3.one;
		gameObject.transform.position = t.transform.position;
		Image.transform.localPosition = Vector3.up * 20f;
		Image.transform.DOMove(t.transform.position, 0.5f).SetEase(Ease.OutBounce);

		Collider2D col = Physics2D.OverlapCircle (transform.position, 1f, 1 << 8);
		CurrentTile = col.GetComponent<Tile> ();
		gameObject.SetActive (true);
		t.IsOccupied = true;
		Tier = tier;
		Image.color = NotVisible;
		Image.DOColor(Visible, 0.2f).SetEase(Ease.InQuad);
	}

	public void Open()
	{
		// For a mystery box the flag stays true until Open(tier) completes or the box is dropped
		// again, because only the non-mystery branch resets it on completion here.
		opening = true;

		if (IsMystery)
		{
			if (OnMysteryBoxOpened != null)
				OnMysteryBoxOpened.Invoke(this);
		}
		else
		{
			SfxManager.Instance.OpenBox.Play();
			GetComponent<BoxCollider2D>().enabled = false;

			// The weapon tier is the higher of BetterCases and Tier, so BetterCases 2 with Tier 0
			// gives tier 2.
			AbstractPool<Weapon>.Instance.Next().Open(CurrentTile, Mathf.Max(GlobalManager.Instance.BetterCases, Tier));

			Sequence s = DOTween.Sequence();
			s.Append(transform.DOScale(Vector3.one * 1.25f, 0.15f).SetEase(Ease.OutSine));
			// Grows to 1.25, then shrinks to zero, taking 0.3 s in total. Only after that is the
			// box deactivated and opening cleared.
			s.Append(transform.DOScale(Vector3.zero, 0.15f).SetEase(Ease.InSine)).OnComplete(() =>
				{
					gameObject.SetActive(false);
					opening = false;
				});

			Image.DOColor(NotVisible, 0.15f).SetEase(Ease.InQuad).OnComplete(() =>
				{
				});
		}
	}

	/// <summary>
	/// Finishes a box with a given tier, overwriting Tier. A tier of -1 or lower only sets opening
	/// and leaves the box in place.
	/// </summary>
	public void Open(int tier)
	{
		opening = true;

		if (tier > -1)
		{
			Tier = tier;
			SfxManager.Instance.OpenBox.Play();
			GetComponent<BoxCollider2D>().enabled = false;
			AbstractPool<Weapon>.Instance.Next().Open(CurrentTile, Mathf.Max(GlobalManager.Instance.BetterCases, Tier));

			Sequence s = DOTween.Sequence();
			s.Append(transform.DOScale(Vector3.one * 1.25f, 0.15f).SetEase(Ease.OutSine));
			s.Append(transform.DOScale(Vector3.zero, 0.15f).SetEase(Ease.InSine)).OnComplete(() =>
				{
					gameObject.SetActive(false);
					opening = false;
				});
			Image.DOColor(NotVisible, 0.15f).SetEase(Ease.InQuad).OnComplete(() =>
				{
				});
		}
	}
}

/*
 * Represents one weapon piece on a board Tile. It earns money every three seconds, and it can be
 * dragged with the first finger to another tile, where it moves there, swaps places with the
 * occupant or merges into an equal-tier weapon. Every active instance subscribes to the EasyTouch
 * events and filters them by pickedObject, while the static IsMoving lets only one piece be
 * dragged at a time. A merge deactivates the dragged piece and calls Upgrade on the target.
 * CheckRepeating and HighlightRepeating scan all active pool elements to mark tiers that occur
 * more than once.
 */
using System;
using System.Collections;
using System.Linq;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;


public class Weapon : Occupied
{
    public SpriteRenderer ForegroundSpriteRenderer;
    public SpriteRenderer WeaponSpriteRenderer;

    public TextMeshPro TierText;
    public TextMeshPro WeaponNameText;
    public TextMeshPro SkinNameText;
    public TextMeshPro IncomeText;

    public SpriteRenderer RaritySpriteRenderer;
    public SpriteRenderer PlusSpriteRenderer;

    public SpriteRenderer FrameSpriteRenderer;
    public SpriteRenderer FrameBckSpriteRenderer;

    public int Tier;

    public SpriteRenderer HideSpriteRenderer;

    public Color VisibleColor;
    public Color NotVisibleColor;

    public Color FrameBckAlpha;

    /// <summary>
    /// Handle of the income coroutine, kept so OnDisable can stop the exact one started in
    /// OnEnable.
    /// </summary>
    private Coroutine co;

    public static event WeaponUpgrade OnWeaponUpgrade;
    public static event WeaponOpened OnWeaponOpened;

    public delegate void WeaponOpened(int Tier);

    public delegate void WeaponUpgrade(int Tier);

    /// <summary>
    /// Shared by all instances: set on TouchStart, cleared on TouchUp or Cancel, and checked on
    /// TouchStart to block a second drag.
    /// </summary>
    public static bool IsMoving = false;

    private void OnEnable()
    {
        co = StartCoroutine(_IncomeCoroutine());
        HedgehogTeam.EasyTouch.EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
        HedgehogTeam.EasyTouch.EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
        HedgehogTeam.EasyTouch.EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
        HedgehogTeam.EasyTouch.EasyTouch.On_Cancel += EasyTouch_On_Cancel;

        GlobalManager.OnBoughtBetterCases += GlobalManager_OnBoughtBetterCases;
    }

    private void GlobalManager_OnBoughtBetterCases()
    {
        // Raises the tier to at least the bought minimum and never lowers it: with BetterCases 4,
        // tier 2 becomes 4 and tier 6 stays 6.
        Tier = Mathf.Max(GlobalManager.Instance.BetterCases, Tier);
        SetupWeapon();
        CheckRepeating();
        // Income depends on tier, so the money rate is recalculated after a possible change.
        MoneyManager.Instance.CheckMoneyPerSec();
    }

    private void OnDisable()
    {
        StopCoroutine(co);
        HedgehogTeam.EasyTouch.EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
        HedgehogTeam.EasyTouch.EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
        HedgehogTeam.EasyTouch.EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
        HedgehogTeam.EasyTouch.EasyTouch.On_Cancel -= EasyTouch_On_Cancel;
        GlobalManager.OnBoughtBetterCases -= GlobalManager_OnBoughtBetterCases;
    }

    public void Open(Tile t, int tier)
    {
        Tier = tier;
        // Position and CurrentTile are set before activation, so the piece appears directly on its
        // tile.
        transform.position = t.transform.position;
        CurrentTile = t;
        SetupWeapon();
        gameObject.SetActive(true);
        CheckRepeating();
        t.IsOccupied = true;
        HideSpriteRenderer.color = VisibleColor;
        // The overlay starts at VisibleColor and fades to NotVisibleColor over 0.15 s, revealing
        // the new piece.
        HideSpriteRenderer.DOColor(NotVisibleColor, 0.15f).SetEase(Ease.OutQuad);


        if (OnWeaponOpened != null)
            OnWeaponOpened(Tier);
    }

    public void OpenSilently(Tile t, int tier)
    {
        // Unlike Open, this path clamps the tier to BetterCases and plays no fade and raises no
        // OnWeaponOpened.
        Tier = Mathf.Max(tier, GlobalManager.Instance.BetterCases);
        transform.position = t.transform.position;
        CurrentTile = t;
        SetupWeapon();
        gameObject.SetActive(true);
        CheckRepeating();
        t.IsOccupied = true;

        IncomeText.text = string.Format("{0}/s", WeaponsBase.Instance.EarningsPerTier[Tier]);
    }

    private void Swap(Tile t)
    {
        // Completing running tweens first leaves position and scale at their final values before
        // the move starts.
        transform.DOKill(true);
         

        // The old tile is freed first; in a swap the other piece snaps onto it, and a merge leaves
        // it empty.
        CurrentTile.IsOccupied = false;
        GetComponent<BoxCollider2D>().enabled = false;
        if (t.IsOccupied)
        {
            var currentTileOccupied = t.GetOccupied();
            // A merge needs the same tier and a tier below the last one; two top-tier pieces are
            // swapped instead.
            if (currentTileOccupied is Weapon && (currentTileOccupied as Weapon).Tier == Tier &&
                Tier < WeaponsBase.Instance.WeaponsCount - 1)
            {
                // In a merge, the dragged piece is deactivated and the target keeps the target
                // tile, so marking that tile occupied below stays correct.
                gameObject.SetActive(false);
                (currentTileOccupied as Weapon).Upgrade();
                CheckRepeating();
            }
            else if (currentTileOccupied == null)
            {
                Debug.LogError("Tile is occupied but occupied is null");
                t.IsOccupied = false;
            }
            else
            {
                // Plain swap: the occupant moves onto this piece's previous tile.
                currentTileOccupied.SnapTo(CurrentTile);
            }
        }

        GetComponent<BoxCollider2D>().enabled = true;
        transform.DOMove(t.transform.position, 0.05f).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            RaritySpriteRenderer.gameObject.SetActive(true);
            // The sorting order raised during the drag is restored only when the move ends.
            WeaponSpriteRenderer.sortingOrder = 2;
        });
        CurrentTile = t;
        CurrentTile.IsOccupied = true;
    }

    public void Upgrade()
    {
        // The last index in the case has nothing to upgrade into.
        if (Tier >= WeaponsBase.Instance.WeaponsCount - 1)
            return;

        // The choice of sound uses the tier before the increment, compared against LevelManager's
        // MaxWeaponTier.
        if (Tier == LevelManager.Instance.MaxWeaponTier)
            SfxManager.Instance.NewItemSound.Play();
        else
        {
            SfxManager.Instance.MergeSound.Play();
        }

        Tier++;
        SetupWeapon();
        transform.DOKill(true);
        var seq = DOTween.Sequence();
        seq.Append(transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.OutQuad));
        seq.Append(transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.InQuad));

        // Listeners receive the tier after the increment.
        if (OnWeaponUpgrade != null)
            OnWeaponUpgrade(Tier);
    }

    IEnumerator _IncomeCoroutine()
    {
        // The wait object is cached; Tier is read on each tick, so an upgrade raises income from
        // the next payout on.
        var wait = new WaitForSeconds(3);
        while (true)
        {
            yield return wait;
            // Each payout adds EarningsPerTier[Tier] once per three seconds.
            MoneyManager.Instance.AddMoney(WeaponsBase.Instance.EarningsPerTier[Tier]);
        }
    }

    private void SetupWeapon()
    {
        var weapon = WeaponsBase.Instance.GetWeapon(Tier);
        WeaponSpriteRenderer.sprite = weapon.Image;
        // The label is 1-based, and the last index reads "MAX": with 10 weapons, Tier 3 shows "4"
        // and Tier 9 shows "MAX".
        TierText.text = (Tier + 1).ToString();
        if (Tier >= WeaponsBase.Instance.WeaponsCount - 1)
        {
            TierText.text = "MAX";
        }

        RaritySpriteRenderer.color = CaseMergeUtils.ColorByRarity(weapon.Rarity);
        WeaponNameText.text = weapon.WeaponName;
        SkinNameText.text = weapon.SkinName;
        SkinNameText.color = CaseMergeUtils.ColorByRarity(weapon.Rarity);
        TierText.color = CaseMergeUtils.ColorByRarity(weapon.Rarity);
        IncomeText.text = string.Format("{0}/s", WeaponsBase.Instance.EarningsPerTier[Tier]);
        // Frames and the plus mark are reset to off here; callers run CheckRepeating afterwards to
        // turn the plus mark back on where it applies.
        FrameSpriteRenderer.enabled = false;
        FrameBckSpriteRenderer.enabled = false;
        PlusSpriteRenderer.enabled = false;
        PlusSpriteRenderer.color =
            CaseMergeUtils.ColorByRarity(WeaponsBase.Instance.GetWeapon(Tier).Rarity);
    }


    #region Easy touch

    void EasyTouch_On_Cancel(Gesture gesture)
    {
        // Cancel does not filter by pickedObject, so every instance clears the drag flag and the
        // highlights.
        if (gesture.fingerIndex != 0)
            return;

        IsMoving = false;
        StopHighlight();
    }

    void EasyTouch_On_TouchDown(Gesture gesture)
    {
        if (gesture.fingerIndex != 0 || gesture.pickedObject == null || gesture.pickedObject != gameObject)
            return;
        HighlightRepeating(Tier);
        // Keeps the piece under the finger at z 0 while the touch is held.
        gameObject.transform.position = new Vector3(gesture.GetTouchToWorldPoint(-10).x,
            gesture.GetTouchToWorldPoint(-10).y, 0);
    }

    void EasyTouch_On_TouchUp(Gesture gesture)
    {
        if (gesture.fingerIndex != 0 || gesture.pickedObject == null || gesture.pickedObject != gameObject)
            return;
        try
        {
            IsMoving = false;
            transform.DOKill(true);
            // A radius-1 circle at the drop point, with mask 256 (layer 8 only), finds the tile
            // under the finger.
            var tile = Physics2D.OverlapCircle(gesture.GetTouchToWorldPoint(0), 1, 256);
            if (tile != null && tile.GetComponent<Tile>() != CurrentTile)
            {
                Swap(tile.GetComponent<Tile>());
            }
            else
            {
                // With no tile hit, or a drop on its own tile, the piece glides back to
                // CurrentTile.
                transform.DOMove(CurrentTile.transform.position, 0.05f).SetEase(Ease.InOutSine)
                    .OnComplete(() =>
                    {
                        RaritySpriteRenderer.gameObject.SetActive(true);
                        WeaponSpriteRenderer.sortingOrder = 2;
                    });
            }

            StopHighlight();
        }
        catch (Exception e)
        {
            // Any exception while dropping saves the case and reloads the "Case" scene rather than
            // leaving the board half-updated.
            SaveManager.Instance.SaveCase();
            Debug.LogErrorFormat("Exception in Weapon OnTouchUp: {0}", e.Message);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Case");
        }
    }

    void EasyTouch_On_TouchStart(Gesture gesture)
    {
        if (gesture.fingerIndex != 0 || IsMoving || gesture.pickedObject == null || gesture.pickedObject != gameObject)
            return;

        IsMoving = true;
        transform.DOKill(true);
        // While dragged, the rarity badge is hidden and the sprite is drawn at order 10, above the
        // resting pieces at 2.
        RaritySpriteRenderer.gameObject.SetActive(false);
        WeaponSpriteRenderer.sortingOrder = 10;
        gameObject.transform.position = new Vector3(gesture.GetTouchToWorldPoint(-10).x,
            gesture.GetTouchToWorldPoint(-10).y, 0);
    }

    #endregion

    #region

    private void CheckRepeating()
    {
        // Groups all active pieces by tier; only groups of two or more show the plus mark. With
        // tiers 1, 1, 3, the two tier-1 pieces get it and the tier-3 piece does not.
        var groups = AbstractPool<Weapon>.Instance.ActiveElements().GroupBy(w => w.Tier);
        foreach (var gr in groups)
        {
            foreach (var w in gr)
            {
                w.PlusSpriteRenderer.enabled = gr.Count() >= 2;
            }
        }
    }

    private void HighlightRepeating(int tier)
    {
        foreach (var w in AbstractPool<Weapon>.Instance.ActiveElements())
        {
            if (tier == w.Tier)
            {
                // Every active piece of the dragged tier, the dragged one included, gets a frame
                // in its rarity colour, and its plus mark is hidden while the frame shows.
                w.FrameSpriteRenderer.enabled = true;
                w.FrameBckSpriteRenderer.enabled = true;
                w.FrameSpriteRenderer.color = CaseMergeUtils.ColorByRarity(WeaponsBase.Instance.GetWeapon(w.Tier).Rarity);
                // Multiplying the colour by FrameBckAlpha scales each channel, alpha included, for
                // a dimmer background frame.
                w.FrameBckSpriteRenderer.color =
                    CaseMergeUtils.ColorByRarity(WeaponsBase.Instance.GetWeapon(w.Tier).Rarity) * FrameBckAlpha;
                w.PlusSpriteRenderer.enabled = false;
            }
        }
    }

    private void StopHighlight()
    {
        foreach (var w in AbstractPool<Weapon>.Instance.ActiveElements())
        {
            w.FrameSpriteRenderer.enabled = false;
            w.FrameBckSpriteRenderer.enabled = false;
        }
        // Turns the frames off everywhere and then rebuilds the plus marks hidden during
        // highlighting.
        CheckRepeating();
    }

    #endregion
}

/*
 * Base for board pieces that sit on a tile: SnapTo tweens the piece to a tile over 0.05 s and
 * marks that tile occupied.
 */
using DG.Tweening;
using UnityEngine;

public class Occupied : MonoBehaviour
{

    [HideInInspector]
    public Tile CurrentTile;

    public void SnapTo(Tile tile)
    {
        // Completing running tweens first lands any earlier move at its end before the new one
        // starts.
        transform.DOKill(true);
        if (this is Box)
            (this as Box).Image.transform.DOKill(true);

        bool isWeapon = this is Weapon;

        // While moving, a weapon hides its rarity sprite and draws at sorting order 9; the
        // completion callback restores both.
        if (isWeapon)
        {
            (this as Weapon).RaritySpriteRenderer.gameObject.SetActive(false);
            (this as Weapon).WeaponSpriteRenderer.sortingOrder = 9;

        }

        transform.DOMove(tile.transform.position, 0.05f).SetEase(Ease.InOutSine).OnComplete(()=> { if (isWeapon) {
                (this as Weapon).RaritySpriteRenderer.gameObject.SetActive(true);
                (this as Weapon).WeaponSpriteRenderer.sortingOrder = 2;
            } });
        // The tile is marked at once, before the tween ends; the previous tile's flag is not
        // cleared here.
        CurrentTile = tile;
        CurrentTile.IsOccupied = true;
    }
}

/*
 * Numbered board cell that finds the weapon or box on it by physics overlap.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
    public int Number;

    bool _isOccupied;
    public bool IsOccupied
    {
        get
        {
            return _isOccupied;
        }
        set
        {
            _isOccupied = value;
        }
    }

    public Occupied GetOccupied () {

        // A weapon within radius 1 wins even if a box overlaps too; null means neither layer has a
        // collider in range.
        Collider2D col = Physics2D.OverlapCircle(transform.position, 1f, GameManager.Instance.WeaponLayer);
        if (col != null)
            return col.GetComponent<Weapon>();

        col = Physics2D.OverlapCircle(transform.position, 1f, GameManager.Instance.BoxLayer);
        if (col != null)
            return col.GetComponent<Box>();

        return null;
    }
}

/*
 * Serializable weapon record found by ID, holding its sprite, weapon name, skin name and rarity.
 */
using UnityEngine;

[System.Serializable]
public class WeaponData
{
    public int ID;
    public Sprite Image;
    public string WeaponName;
    public string SkinName;
    public Rarity Rarity;

    public WeaponData()
    {
        
    }
    
    public WeaponData(int id)
    {
        ID = id;
    }
}

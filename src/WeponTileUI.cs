/*
 * Shows one weapon tier as a UI tile and plays a scroll sound when the tile passes a fixed point.
 * Setup pulls the tier's data from WeaponsBase and tints the skin text, level and extra images by
 * rarity. Each frame, the tile's combined x position (parent plus local) is compared with the
 * previous frame's.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WeponTileUI : MonoBehaviour {

    public TextMeshProUGUI Name;
    public TextMeshProUGUI Skin;
    public TextMeshProUGUI Level;
    public Image Image;
    public Image[] ColorChangeImage;
    public int Tier;
    private float lastX;

    public void Setup(int tier)
    {
        Tier = tier;
        WeaponData data = WeaponsBase.Instance.GetWeapon(tier);
        var color = CaseMergeUtils.ColorByRarity(data.Rarity);
        Name.text = data.WeaponName;
        Skin.text = data.SkinName;
        Skin.color = color;
        // The level shown is one-based, so tier 0 displays 1.
        Level.text = (tier + 1).ToString();
        Level.color = color;
        Image.sprite = data.Image;
        foreach (var img in ColorChangeImage)
            img.color = color;
    }

    private void OnEnable()
    {
        // Seeding the previous x here prevents a crossing being detected from a stale position
        // left over from before the tile was disabled.
        lastX = transform.parent.localPosition.x + transform.localPosition.x;
    }

    void Update () {
        // The sound plays only when the tile crosses x = 200 moving rightward, e.g. 195 then 205;
        // leftward moves stay silent.
        if (lastX <= 200 && transform.parent.localPosition.x + transform.localPosition.x > 200)
            SfxManager.Instance.ItemScroll.Play();
        lastX = transform.parent.localPosition.x + transform.localPosition.x;
    }
}

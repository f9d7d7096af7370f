/*
 * Fills one UI tile for a weapon tier. A negative tier shows LockImage with an unlocking label;
 * otherwise the sprite and names come from WeaponsBase.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WeaponTileUI : MonoBehaviour
{
	public Image WeaponImage;
	public Sprite LockImage;
	public TextMeshProUGUI NameText;
	public TextMeshProUGUI SkinText;

	public void Setup(int tier, bool animate = false)
	{
		if (tier < 0)
		{
			WeaponImage.sprite = LockImage;
			NameText.text = "Unlocking Container ...";
			return;
		}
		
		var weapon = WeaponsBase.Instance.GetWeapon(tier);
		WeaponImage.sprite = weapon.Image;

		// When SkinText is assigned, the names are split across two labels; otherwise both go on
		// NameText, separated by " | ".
		if (SkinText != null)
		{
			NameText.text = weapon.WeaponName;
			// ToHtmlStringRGB returns hex digits without '#', so the format string adds it to
			// build a TextMeshPro colour tag in the rarity colour.
			SkinText.text = string.Format("<color=#{1}>{0}", weapon.SkinName,
				ColorUtility.ToHtmlStringRGB(CaseMergeUtils.ColorByRarity(weapon.Rarity)));
		}
		else
		{
			NameText.text = string.Format("{0} | <color=#{2}>{1}", weapon.WeaponName, weapon.SkinName,
				ColorUtility.ToHtmlStringRGB(CaseMergeUtils.ColorByRarity(weapon.Rarity)));
		}
	}
}

/*
 * Fills an unlock reward slot in one of four layouts. Boost and money use the item icon with a
 * count, while gun and armor use the gun icon with fixed info text. Each method turns on one icon
 * and off the other, sets its sprite, checks the atlas and sets the three labels.
 */
using MeltaNix;
using UnityEngine;

public class UnlockItemControl : MonoBehaviour
{
	public UISprite iconGun;

	public UISprite iconItem;

	public UILabel lbNum;

	public UILabel lbInfo;

	public UILabel lbX;

	internal void ShowBoost(string iconName, int count, string info)
	{
		iconGun.gameObject.SetActiveRecursively(false);
		iconItem.gameObject.SetActiveRecursively(true);
		iconItem.spriteName = iconName;
		EffectPaths.CheckAtlasHaveSprite(iconItem);
		iconItem.MakePixelPerfect();
		lbInfo.text = info;
		lbNum.text = count.ToString();
		lbX.text = "x";
	}

	internal void ShowGun(string gunpic)
	{
		iconGun.gameObject.SetActiveRecursively(true);
		iconItem.gameObject.SetActiveRecursively(false);
		iconGun.spriteName = gunpic;
		EffectPaths.CheckAtlasHaveSprite(iconGun);
		iconGun.MakePixelPerfect();
		// Resets the scale to 1, which undoes the horizontal mirror that ShowArmor applies.
		iconGun.transform.localScale = new Vector3(1f, 1f, 1f);
		lbInfo.text = "Unlock gun";
		lbNum.text = string.Empty;
		lbX.text = string.Empty;
	}

	internal void ShowArmor()
	{
		iconGun.gameObject.SetActiveRecursively(true);
		iconItem.gameObject.SetActiveRecursively(false);
		iconGun.spriteName = "ItemArmor";
		EffectPaths.CheckAtlasHaveSprite(iconGun);
		// Armor gets a fixed 300 by 160 size instead of pixel-perfect sizing, and the negative x
		// scale mirrors it horizontally.
		iconGun.SetDimensions(300, 160);
		iconGun.transform.localScale = new Vector3(-1f, 1f, 1f);
		lbInfo.text = "Unlock armor";
		lbNum.text = string.Empty;
		lbX.text = string.Empty;
	}

	internal void ShowMoney(string iconName, int count)
	{
		iconGun.gameObject.SetActiveRecursively(false);
		iconItem.gameObject.SetActiveRecursively(true);
		iconItem.spriteName = iconName;
		EffectPaths.CheckAtlasHaveSprite(iconItem);
		iconItem.MakePixelPerfect();
		// Money shows only the count, with no info text and no "x".
		lbInfo.text = string.Empty;
		lbNum.text = count.ToString();
		lbX.text = string.Empty;
	}
}

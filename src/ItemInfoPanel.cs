/*
 * Fills an icon sprite and a name label from either an achievement record or a gun config looked
 * up by id; the icon is made pixel-perfect only when its atlas has the named sprite.
 */
using System.Text;
using UnityEngine;
using MeltaNix;

public class ItemInfoPanel : MonoBehaviour
{
    #region Public Members

    public UISprite picsp;
    public UILabel namelb;
    #endregion
   
  
   
    public void SetInfoAch(int id)
    {
        
        AchievementRecord ach = Singleton<ConfigManager>.instance.configAchievement.GetAchievement(id);
        namelb.text = EffectPaths.GetNameAchievement(ach.nameId, ach.achievementId, ach.skull);
        picsp.spriteName = ach.iconName;
        if (picsp.atlas.GetSprite(picsp.spriteName) != null)
            picsp.MakePixelPerfect();
    }
    public void SetInfoGun(int id)
    {
        // Cleared first so an id with no gun config leaves an empty name rather than the previous
        // item's.
        namelb.text = string.Empty;
        GunConfig guninfo = Singleton<ConfigManager>.instance.configItem.GetConfigByID(id);
        if (guninfo!=null)
        {
            picsp.spriteName = guninfo.picName;
            EffectPaths.CheckAtlasHaveSprite(picsp);
            namelb.text = EffectPaths.GetString(guninfo.idName);


            if (picsp.atlas.GetSprite(picsp.spriteName) != null)
                picsp.MakePixelPerfect();
        }
        
    }
	void Start () {
	
	}
}

/*
 * Unloads the main textures of the listed materials one second after boTexture1, when enableUnload
 * is set. It can also put textures back onto materials from mapNeedReload. The delay uses
 * WaitForSeconds, so it runs in scaled time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TextureUnloader : MonoBehaviour {
	public Material[] mapsMaterial;
	public List<reloadTexture> mapNeedReload = new List<reloadTexture>();
	public bool enableUnload = true;
	
	private IEnumerator UnloadTexturesDelayed()
	{
		yield return new WaitForSeconds(1.0f);
		UnloadTextures();
	}
    
    public void boTexture1() 
    {
    	if(enableUnload)
    		StartCoroutine(UnloadTexturesDelayed());
    }
    
    private void UnloadTextures()
    {
    	for (int i=0; i<mapsMaterial.Length; i++) {
    		if(mapsMaterial[i] != null)
    		{

				var texture = mapsMaterial[i].mainTexture;
				if( texture!= null){
					// While a tutorial plays, the texture named "Ui_PicBoss" stays loaded.
					if(!(TutorialManager.isTutorialPlay && texture.name == "Ui_PicBoss"))
						Resources.UnloadAsset(texture);
				}
				texture = null;
			}
		}
    }
    
    public void reloadTextureWhenNeed()
    {
    	for (int i=0; i<mapNeedReload.Count; i++) {
    		// Entries with no texture are skipped.
    		if(mapNeedReload[i].texturePath != null)
    		mapNeedReload[i].fromMaterial.mainTexture = mapNeedReload[i].texturePath;
    	}
    }
    
    [System.Serializable]
    public class reloadTexture{
    	public Material fromMaterial;
    	public Texture2D texturePath;
    }
}

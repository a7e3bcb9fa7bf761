/*
 * Settings panel that toggles scene parts and the two sound options. OnClick routes each button
 * press by the hovered object's name. A toggle flips a bool in dicMapValue and turns the button
 * label white or grey. Only the sound entries are seeded from user data at Start; the others are
 * created on first use. The confirm button applies every state at once: entries that are missing
 * count as enabled, GameObjects are activated or hidden, the sound flags are saved, and the main
 * UI is shown again.
 */
using UnityEngine;
using System.Collections.Generic;
using MeltaNix;

public class SettingsPanel : MonoBehaviour {
	[HideInInspector]
	/// <summary>
	/// The zombie gameobject.
	/// </summary>
	public GameObject goAllZombie;	
	[HideInInspector]
	/// <summary>
	/// The scene gameobject.
	/// </summary>
	public GameObject goScene;	
	[HideInInspector]
	/// <summary>
	/// The fence gameobject.
	/// </summary>
	public GameObject goFence;	
	[HideInInspector]
	/// <summary>
	/// The gun gameobject.
	/// </summary>
	public GameObject goGun;	
	public UIButton btnzombie;
	public UIButton btnfence;
	public UIButton btngun;
	public UIButton btnwall;
	
	public UIButton btnsoundeff;
	public UIButton btnsoundbkg;
	
	/// <summary>
	/// On state per button; RefreshGameBySetting treats a button missing from the map as on.
	/// </summary>
	Dictionary<UIButton,bool> dicMapValue=new Dictionary<UIButton, bool>();
	
	internal void Init ()
	{
		
	}
	
	void Start(){
		// Labels start white for enabled sound and grey for disabled, the same colors
		// SetViewAndData uses.
		if(SingletonMono<GameController>.instance.userData.isEnableSoundBG){
			btnsoundbkg.GetComponentInChildren<UILabel>().color=Color.white;
		}else{
			btnsoundbkg.GetComponentInChildren<UILabel>().color=Color.grey;
		}
		dicMapValue[btnsoundbkg]=SingletonMono<GameController>.instance.userData.isEnableSoundBG;
		
		if(SingletonMono<GameController>.instance.userData.isEnableSoundEffect){
			btnsoundeff.GetComponentInChildren<UILabel>().color=Color.white;
		}else{
			btnsoundeff.GetComponentInChildren<UILabel>().color=Color.grey;
		}
		dicMapValue[btnsoundeff]=SingletonMono<GameController>.instance.userData.isEnableSoundEffect;
		
	}
	
	void OnClick(){
		Debug.Log("OnClick !!!");
		
		// Dispatches on the name of the object under the pointer, so the button names must match
		// these cases exactly.
		string name=UICamera.hoveredObject.name;
		switch(name){
		case "ZombieOKBtn":
		
			SetViewAndData(btnzombie);
			break;
		case "FenceOKBtn":
			SetViewAndData(btnfence);
			break;
		case "WallOKBtn":
			SetViewAndData(btnwall);
			break;
		case "GunOKBtn":
			SetViewAndData(btngun);
			break;
		case "OptionOKBtn":
			RefreshGameBySetting();
			SingletonMono<MainUIManager>.instance.Show<MainUIController>(SingletonMono<MainUIManager>.instance.mainUIController);
			gameObject.SetActiveRecursively(false);
			SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_ACTION_PHRASE);
			break;
		case "SoundBkgOKBtn":
			SetViewAndData(btnsoundbkg);
			break;
		case "SoundEffOKBtn":		
			SetViewAndData(btnsoundeff);
			break;
		case "QualityOKBtn":
			gameObject.SetActiveRecursively(false);
			SingletonMono<MainUIManager>.instance.Show<GUISpawnZombieController>(SingletonMono<MainUIManager>.instance.guiSpawnZombieController);
			break;
		default:
			break;
		}
	}
	
	void RefreshGameBySetting(){
		if(goAllZombie!=null){
			if(!dicMapValue.ContainsKey(btnzombie) || dicMapValue[btnzombie]){
				goAllZombie.SetActiveRecursively(true);
			}else{
				goAllZombie.SetActiveRecursively(false);
			}
		}
		
		if(goFence!=null){
			if(!dicMapValue.ContainsKey(btnfence) ||dicMapValue[btnfence]){
				goFence.SetActiveRecursively(true);
			}else{
				goFence.SetActiveRecursively(false);
			}
		}

		if(goGun!=null){
			if(!dicMapValue.ContainsKey(btngun) ||dicMapValue[btngun]){
				goGun.SetActiveRecursively(true);
			}else{
				goGun.SetActiveRecursively(false);
			}
		}
		
		if(goScene!=null){
			if(!dicMapValue.ContainsKey(btnwall) ||dicMapValue[btnwall]){
				goScene.SetActiveRecursively(true);
			}else{
				goScene.SetActiveRecursively(false);
			}
		}
		
		// Both branches call SetEnableSoundBG after setting the flag, so the sound manager is told
		// once the flag has changed.
		if(!dicMapValue.ContainsKey(btnsoundbkg) || dicMapValue[btnsoundbkg]){
			SingletonMono<GameController>.instance.userData.isEnableSoundBG=true;
			SingletonMono<SoundManager>.instance.SetEnableSoundBG();
		}else{
			SingletonMono<GameController>.instance.userData.isEnableSoundBG=false;
			SingletonMono<SoundManager>.instance.SetEnableSoundBG();
		}
		
		if(!dicMapValue.ContainsKey(btnsoundeff) || dicMapValue[btnsoundeff]){
			SingletonMono<GameController>.instance.userData.isEnableSoundEffect=true;
		}else{
			SingletonMono<GameController>.instance.userData.isEnableSoundEffect=false;
		}		
	}
	
	void SetViewAndData(UIButton btn){
		if(dicMapValue.ContainsKey(btn)){
			bool value=dicMapValue[btn];
			value=!value;
			dicMapValue[btn]=value;
			Debug.Log(value);
			
			if(value){
				btn.GetComponentInChildren<UILabel>().color=Color.white;
			}else{
				btn.GetComponentInChildren<UILabel>().color=Color.grey;
			}			
			
		}else{
			// A first press on an unseeded button stores true and then recurses once, which flips
			// it to false; so the zombie, fence, wall or gun toggle turns off on its first press.
			dicMapValue[btn]=true;
			if(dicMapValue.ContainsKey(btn)){
				SetViewAndData(btn);
			}
		}
	}
	
	internal void Show ()
	{
		gameObject.SetActiveRecursively(true);
	}
}

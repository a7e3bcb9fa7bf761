/*
 * Animates a UILabel counting up from zero to the integer it already shows. Play only starts this
 * when the character at indexCode in the given code is not '0'. RunLikeGame waits for delay, plays
 * a tick, then tweens desNum over dur. UpdateNum writes each step, and OnComplete writes the exact
 * parsed total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MeltaNix;
using Holoville.HOTween;

public class CountUpLabel : MonoBehaviour {
	public float delay;

	public float dur;

	public int indexCode;

	UILabel label;

	Tweener tweenNum;

	[HideInInspector]
	public float desNum;

	int curNum;
	
	private void OnComplete()
	{
		label.text = EffectPaths.GetStringFormatNum(curNum);
	}
	
	public void Play(string code)
	{
		// code must be longer than indexCode. Non-numeric label text or an inactive object leaves
		// the label unchanged.
		if(code[indexCode] != '0')
		{
			if(label == null)
				label = GetComponent<UILabel>();
			
			if(label != null && gameObject.active)
			{
				if(int.TryParse(label.text,out curNum))
				{
					label.text = string.Empty;
					StartCoroutine(RunLikeGame(delay,curNum,label));
				}
			}
		}
	}
	
	private IEnumerator RunLikeGame(float p,int numDes,UILabel lbUI)
	{
		yield return new WaitForSeconds(p);
		SingletonMono<SoundManager>.instance.PlayAudio2D(EffectPaths.GetPathEffByID(EffectId.TitTitTit));
		if(tweenNum != null)
		{
			tweenNum.Complete();
			tweenNum.Kill();
		}
		desNum = 0;
		// desNum is addressed by name, and OnComplete restores the exact curNum once the truncated
		// steps end.
		tweenNum = HOTween.To(this, dur, new TweenParms().Prop("desNum", numDes).OnUpdate(UpdateNum,lbUI).OnComplete(OnComplete));
	}
	
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		if(label == null)
			return;
	}
	
	private void UpdateNum(TweenEvent p_callbackData){
		UILabel lbC = (UILabel)p_callbackData.parms[0];
		
		lbC.text = EffectPaths.GetStringFormatNum((int)(desNum));
	}
}

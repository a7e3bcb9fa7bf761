/*
 * A public flag, once set to true, starts a one-shot sequence: each configured action runs after
 * its own delay, in its own coroutine. The actions are playing a named animation, spawning Effect1
 * with a random offset, deactivating an object, and spawning Effect2 at its parent's origin. Unset
 * actions are skipped.
 */
using UnityEngine;
using System.Collections;

public class AnimationEffectTrigger : MonoBehaviour {

	public bool batAanim;
	public GameObject DoiTuongPlayAnimation;
	public string TenAnimation;
	public float DelayAnimation;
	
	public GameObject Effect1;
	public GameObject PosEffect1;
	public float DelayEffect1;
	public Vector3 RandomPosEf=new Vector3(0, 0, 0);

	public GameObject DoiTuongDeactive;
	public float DelayDeactive;
	
	public GameObject Effect2;
	public GameObject PosEffect2;
	public float DelayEffect2;
	
	private IEnumerator DeactiveObj(float time){
 
        yield return new WaitForSeconds(time);
		DoiTuongDeactive.SetActive(false);
 
    }
	
	private IEnumerator PlayAnimation(float time){
 
        yield return new WaitForSeconds(time);
		DoiTuongPlayAnimation.animation.Play(TenAnimation);
 
    }
	
	/// <summary>
	/// Each axis offset is drawn from [-r, r] of RandomPosEf, so (0.5, 0, 0) puts the clone
	/// anywhere from -0.5 to 0.5 on local x and at zero on y and z.
	/// </summary>
	private IEnumerator PlayEffect1(float time){
        yield return new WaitForSeconds(time);
		GameObject clone = Instantiate(Effect1) as GameObject;
		clone.transform.parent=PosEffect1.transform;
		clone.transform.localPosition= new Vector3(Random.Range(-RandomPosEf.x, RandomPosEf.x), Random.Range(-RandomPosEf.y, RandomPosEf.y), Random.Range(-RandomPosEf.z, RandomPosEf.z));
    }
	
	private IEnumerator PlayEffect2(float time){
        yield return new WaitForSeconds(time);
		GameObject clone = Instantiate(Effect2) as GameObject;
		clone.transform.parent=PosEffect2.transform;
		clone.transform.localPosition= new Vector3(0, 0, 0);
    }
	
	
	/// <summary>
	/// Start runs before the first Update, so a flag left true in the inspector is cleared and
	/// never fires.
	/// </summary>
	void Start () {
		batAanim=false;
	}
	
	
	void Update () {
		if(batAanim==true){
			// The flag is cleared before the coroutines start, so one set of the flag gives
			// exactly one run.
			batAanim=false;
			
			if(!string.IsNullOrEmpty(TenAnimation)){
				StartCoroutine(PlayAnimation(DelayAnimation));
			}
			
			if(Effect1!=null){
				StartCoroutine(PlayEffect1(DelayEffect1));
			}
			
			if(DoiTuongDeactive!=null){
				StartCoroutine(DeactiveObj(DelayDeactive));
			}
			
			if(Effect2!=null){
				StartCoroutine(PlayEffect2(DelayEffect2));
			}
		}
	}
}

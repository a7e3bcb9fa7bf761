/*
 * Base effect component whose Emit and Play do nothing unless a subclass overrides them.
 */
using UnityEngine;

public class EffectBase : MonoBehaviour {

	public virtual void Emit()
    {

    }

    public virtual void Play()
    {

    }
}

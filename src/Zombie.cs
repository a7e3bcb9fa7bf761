/*
 * Moves this object along a throw toward a target point using HOTween. ZombieThrow slides the
 * object to the target, spins its obThrow child, and raises, holds and drops that child's height
 * in three timed phases. Reaching the target calls ReachPlayer, which damages the player; enough
 * damage through Behit can end the throw earlier. Both paths go through OBDead, which acts only
 * after ZombieThrow has set cankill. DeadImmediate then kills the tweens, hides the object and
 * restores the child's pose for reuse. Update copies the SlowMotion scale onto every tween each
 * frame.
 */
using UnityEngine;
using MeltaNix;
using Holoville.HOTween;

public class Zombie : MonoBehaviour
{
    public int damage = 100;
    public float amountY = 1.5f;
    public float speed = 1f;
    public GameObject obThrow;
    public Transform posEffect;
    public string nameEffectDestroyed;
    private Vector3 localPos;
    public GameObject destroyEffect;
    public int health;
    private int currentHealth;
    /// <summary>
    /// Tweener 1 moves this object, tweeners 2 and 3 drive the height phases, and tweener 4 spins
    /// obThrow.
    /// </summary>
    private Tweener tweener3, tweener1, tweener2, tweener4;
    [HideInInspector]
    public float tempYRecord;
    private Vector3 desP = new Vector3();
    private float saveY, timeThrow, time1;
    private float timeUp, timeStill, timeDown;

    /// <summary>
    /// Only ZombieThrow sets this and Create clears it; while it is false, OBDead does nothing, so
    /// hits before a throw never remove the object.
    /// </summary>
    private bool cankill;
    private ZombieType model;
    private float speedTweener;
    /// <summary>
    /// True once the target has been reached, which stops DeadImmediate from spawning the destroyed
    /// effect.
    /// </summary>
    private bool reach;

    public void Behit(Vector3 pointHitFast, int damage, bool isCrit)
    {
        MainUIManager.instance.ShowDamage(damage, isCrit, pointHitFast);// clone text hit

        string eff = string.Empty;
        eff = EffectPaths.GetPathEffByID(EffectId.GunHitGround);
        GameObject goEffectHit = MeltaNix.HpBarManager.instance.SpawnEff(eff);
        if (goEffectHit != null)  // effect hit
        {
            GameObject go = goEffectHit.transform.parent.gameObject;
            goEffectHit.transform.position = pointHitFast;
            goEffectHit.GetComponent<EffectBase>().Emit();
        }
        // Health is clamped at zero, and the object is removed only if OBDead allows it.
        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            OBDead();
        }
    }

    /// <summary>
    /// Resets a pooled instance for reuse: health, both flags and the thrown item's active flag are
    /// set before the object is shown again.
    /// </summary>
    public void Create(ZombieBase attacker, int health)
    {
        this.model = (ZombieType)attacker.zombieConfig.zombieType;
        this.health = health;
        this.currentHealth = health;
        this.cankill = false;
        this.reach = false;
        ThrowableItem throwable = this.obThrow.GetComponent<ThrowableItem>();
        if (throwable != null)
        {
            throwable.isActive = false;
        }
        this.gameObject.SetActiveRecursively(true);
    }
    public void DeadImmediate()
    {
        if (tweener1 != null) tweener1.Kill();
        if (tweener2 != null) tweener2.Kill();
        if (tweener3 != null) tweener3.Kill();
        if (tweener4 != null) tweener4.Kill();
        this.gameObject.SetActiveRecursively(false);
        if (!reach)
        {
            if (nameEffectDestroyed != string.Empty)
            {
                // A destroy effect that is still active is reused instead of spawning a second
                // one.
                if (destroyEffect == null || (destroyEffect != null && !destroyEffect.active))
                {
                    destroyEffect = HpBarManager.instance.SpawnEff(nameEffectDestroyed);
                    destroyEffect.transform.position = posEffect.position;
                }
            }
        }
        // Restores the child pose cached in Start, so the next throw starts from it.
        this.obThrow.transform.localPosition = localPos;
        this.obThrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
        GameController.instance.zombilePool.CacheActiveColliders();
    }
    public bool Destroyed()
    {
        return currentHealth <= 0;
    }
    public void OBDead()
    {
        if (cankill)
        {
            DeadImmediate();
        }
    }

    private void OnComplete1()
    {
        // Hold phase: tempYRecord goes back to 0 over timeStill with no update callback, so
        // obThrow's height is not written during this phase.
        tweener2 = HOTween.To(this, timeStill, new TweenParms().Prop("tempYRecord", 0).Ease(EaseType.Linear).OnComplete(OnComplete1_1));
    }
    private void OnComplete1_1()
    {
        // Falling phase starts from obThrow's current world height and eases to the target height
        // desP.y, which OnUpdateParam2 writes directly.
        tempYRecord = obThrow.transform.position.y;
        tweener3 = HOTween.To(this, timeDown, new TweenParms().Prop("tempYRecord", desP.y).Ease(EaseType.EaseInCubic).OnUpdate(OnUpdateParam2));
    }
    private void OnUpdateParam1()
    {
        if (obThrow.active)
        {
            Vector3 tmp = obThrow.transform.position;
            // While rising, the height is the launch height plus the tweened offset.
            tmp.y = saveY + tempYRecord;
            obThrow.transform.position = tmp;
        }
    }
    private void OnUpdateParam2()
    {
        Vector3 tmp = obThrow.transform.position;
        tmp.y = tempYRecord;
        obThrow.transform.position = tmp;
    }
    private void ReachPlayer()
    {
        if (GameController.instance.player != null)
        {
            PlayerHealth playerHealth = GameController.instance.player.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                playerHealth.BeHit(damage, model, null);
            }
        }
        reach = true;
        // ZombieThrow has set cankill by now, so this ends the throw, and reach is already true,
        // so no destroyed effect spawns.
        OBDead();
    }
    public void SlowMotion(float speed)
    {
        speedTweener = speed;
    }
    void Start()
    {
        this.localPos = this.obThrow.transform.localPosition;
        // Normal speed until SlowMotion changes it.
        this.speedTweener = 1;
        this.currentHealth = health;
    }
    void Update()
    {
        // Applied every frame so that tweens created after a SlowMotion call also pick up the
        // scale.
        if (tweener1 != null) tweener1.timeScale = speedTweener;
        if (tweener2 != null) tweener2.timeScale = speedTweener;
        if (tweener3 != null) tweener3.timeScale = speedTweener;
        if (tweener4 != null) tweener4.timeScale = speedTweener;
    }

    internal void ZombieThrow(Vector3 fromPoint, Vector3 toPoint)
    {
        ThrowableItem throwable = obThrow.GetComponent<ThrowableItem>();
        if (throwable != null)
        {
            throwable.isActive = true;
        }
        cankill = true;
        desP.y = toPoint.y;
        // Any tweens left from an earlier throw are completed before new ones replace them.
        if (tweener1 != null) tweener1.Complete();
        if (tweener2 != null) tweener2.Complete();
        if (tweener3 != null) tweener3.Complete();
        if (tweener4 != null) tweener4.Complete();
        gameObject.transform.parent = GameController.instance.zombilePool.transform;
        gameObject.transform.position = fromPoint;
        saveY = fromPoint.y;
        float dx = fromPoint.x - toPoint.x;
        float dy = fromPoint.y - toPoint.y;
        float dz = fromPoint.z - toPoint.z;
        float distance = Mathf.Sqrt(dx * dx + dy * dy + dz * dz);
        // Phase times come from the straight-line distance divided by speed. For example, distance
        // 8 and speed 1 give 8 s in total, split into 2 s up, 2 s hold and 4 s down, while the
        // move and the spin each last the full 8 s.
        timeThrow = (distance / speed);
        time1 = timeThrow;
        timeUp = timeThrow / 4;
        timeStill = timeThrow / 4;
        timeDown = timeThrow - timeUp - timeStill;
        tweener1 = HOTween.To(gameObject.transform, time1, new TweenParms().Prop("position", toPoint).Ease(EaseType.Linear).OnComplete(ReachPlayer));
        tempYRecord = 0;
        tweener2 = HOTween.To(this, timeUp, new TweenParms().Prop("tempYRecord", amountY).Ease(EaseType.EaseOutCubic).OnUpdate(OnUpdateParam1).OnComplete(OnComplete1));
        obThrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
        // One full turn around Y over the whole flight.
        tweener4 = HOTween.To(obThrow.transform, time1, new TweenParms().Prop("rotation", new Vector3(0, 360, 0)).Ease(EaseType.Linear));
        GameController.instance.zombilePool.CacheActiveColliders();
    }
}

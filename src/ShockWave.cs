/*
 * Moves a damaging wave from its spawn point toward a target for lifeTime seconds, hitting
 * whatever its trigger touches and counting kills. When time runs out it reports the kill count to
 * the multi-kill check and despawns. Init sets the direction, damage and crit flag and resets the
 * kills. Update then steps through Init, Move and Destroy.
 */
using UnityEngine;
using MeltaNix;

public class ShockWave : MonoBehaviour {
    private enum eShockWave
    {
        Init,
        Move,
        Destroy
    }
    private eShockWave currentState;
    Vector3 move;
    float currentTime;
    public float lifeTime;
    public float speed;
    public int damage,kills;
    public bool isCrit;

    public void AddKill()
    {
        kills++;
    }

    public void Init(Vector3 des, int damage, bool isCrit)
    {
        // The vector is not normalized: each second the wave covers move times speed, so a target
        // 10 units away with speed 0.5 is covered at 5 units a second.
        move = des - transform.position;

        currentState = eShockWave.Init;
        this.damage = damage;
        this.isCrit = isCrit;
        kills = 0;
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.LogWarning(collision.gameObject.name);
    }
    void OnTriggerEnter(Collider collider)
    {
        ZombieBase zombie = collider.GetComponent<ZombieBase>();
        DestructibleObject destructible = collider.GetComponent<DestructibleObject>();
        // A thrown object's collider sits under its Zombie; a collider at the scene's root has none.
        Zombie thrownObject = collider.transform.parent != null ? collider.transform.parent.GetComponent<Zombie>() : null;
        // Only one target type is hit per collider, checked in this order: ZombieBase, then
        // DestructibleObject, then a parent Zombie.
        if (zombie != null)
        {
            // The push runs from the wave toward a point one unit above the zombie, doubled, and
            // the wave passes itself along with the hit.
            zombie.BeHitSkill(BodyPart.None,SkillType.Fire, damage, transform.position, (zombie.transform.position + Vector3.up - transform.position) * 2f,SkillWeaponType.None, true, this);

        }
        else if (destructible != null)
        {
            destructible.BeHit(Vector3.zero, HitType.Lightning);
        }
        else if (thrownObject != null)
        {
            thrownObject.Behit(Vector3.zero, this.damage, this.isCrit);
        }
    }
    void Update()
    {
        // The branches are chained with else, so the first frame only enters Move, and movement
        // starts on the next frame.
        if (currentState == eShockWave.Init)
        {
            currentState = eShockWave.Move;
            currentTime = 0;
        }
        else if(currentState == eShockWave.Move)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= lifeTime)
            {
                currentState = eShockWave.Destroy;
            }
            else
            {
                transform.Translate(move * speed * Time.deltaTime, Space.World);
            }
        }
        else if(currentState == eShockWave.Destroy)
        {
            SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.CheckMultiKill(kills);
            SingletonMono<HpBarManager>.instance.DeSpawnEff(this.gameObject.transform);
        }
    }
}

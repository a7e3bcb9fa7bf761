/*
 * Animates a tracer from the gun toward a target point. Init sets the travel time, aim and arc
 * height, and Update then steps a small state machine through Start, Move, Stop and Finish. During
 * Move the object flies toward the hit part, or straight ahead when there is no part, while its
 * child is lifted along the curve. On arrival a hit on the part is reported, and after a 0.1 s
 * pause the gun controller despawns the object.
 */
using UnityEngine;
using MeltaNix;
using System;

public class BulletTrail : MonoBehaviour
{
    public GunController gunController;
    public Vector3 randomMin;
    public Vector3 randomMax;
    public float speed;
    public float minDuration;
    private float duration;
    public AnimationCurve curve;
    public Transform child;
    private float height;

    HeadPart part;
    private enum TrailState
    {
        None,
        Start,
        Move,
        Stop,
        Finish
    }
    private TrailState currentState;
    private float timeMove;
    

    void FinishMove()
    {
        gunController.Despawn(this.gameObject);
    }

    public void Init(GunController gun, HeadPart part, Vector3 des)
    {
        gunController = gun;
        this.part = part;
        // Travel time is distance over speed: a target 20 units away at speed 40 gives 0.5 s. The
        // arc peak is 8 percent of that distance, 1.6 units in this example.
        duration = (des - transform.position).magnitude / speed;
        transform.forward = (des - transform.position);
        // Gives each trail a random roll between 0 and 360 degrees around its flight axis.
        transform.Rotate(new Vector3(transform.localRotation.x, transform.localRotation.y, UnityEngine.Random.Range(0f, 360f)));
        currentState = TrailState.Start;

        height = (des - transform.position).magnitude * 0.08f;
        
    }
    void Update()
    {
        // These checks are not chained with else, so a trail set to Start also runs its first Move
        // step in the same frame.
        if (currentState == TrailState.Start)
        {

            currentState = TrailState.Move;
            timeMove = 0;
        }
        
        if (currentState == TrailState.Move)
        {
            timeMove += Time.deltaTime;
            if (timeMove >= duration)
            {
                currentState = TrailState.Stop;
                timeMove = 0;
                if (part != null)
                    SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.BulletHitZombie(HitType.AutoAim, part, part.transform.position, Vector3.zero, Vector3.zero, null, 0, 0);
            }
            child.localPosition = new Vector3(0, curve.Evaluate(timeMove / duration) * height, 0);
            if (part != null)
                transform.position = Vector3.MoveTowards(transform.position, part.transform.position, speed*Time.deltaTime);
            else
                transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
        }

        if (currentState == TrailState.Stop)
        {
            timeMove += Time.deltaTime;
            if (timeMove >= 0.1f)
            {
                currentState = TrailState.Finish;
            }
        }

        if (currentState == TrailState.Finish)
        {
            FinishMove();
        }
    }
}

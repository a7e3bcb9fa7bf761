using UnityEngine;

/// <summary>
/// Something the crosshair can lock on, with the hit colliders it is aimed at.
/// </summary>
public class HitTarget : MonoBehaviour
{
    public MeltaNix.FastCollider[] colliderNodes;
}

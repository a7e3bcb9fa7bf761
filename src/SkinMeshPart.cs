/*
 * Rebinds a skinned mesh to bones found by name under a given root, optionally at Start using the
 * parent; it also runs in edit mode.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[AddComponentMenu("FendaRel/Skin Mesh Part")]
public class SkinMeshPart : MonoBehaviour
{
    public List<string> bonesName;

    public bool autoMapBones = false;


    /// <summary>
    /// Link to root
    /// </summary>
    /// <param name="root">parent</param>
    public void MapMeshToParentBones(Transform root)
    {
        SkinnedMeshRenderer skin = GetComponent<SkinnedMeshRenderer>();
        Transform newParent = root;

        if (skin != null && bonesName != null && bonesName.Count > 0 && newParent != null)
        {
            Transform[] newBones = new Transform[bonesName.Count];

            for (int i = 0; i < bonesName.Count; i++)
            {
                // Transform.Find searches by path below the root, and a name that is not found
                // leaves a null bone in the array.
                newBones[i] = newParent.Find(bonesName[i]);
            }

            skin.bones = newBones;
        }
    }

    void Start()
    {
        if (autoMapBones)
            MapMeshToParentBones(transform.parent);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the colliders, named in ColliderNames, that this object's dynamic bones collide with.
/// </summary>
public class ESAddDymicBoneCollider : MonoBehaviour
{
    public List<string> ColliderNames = new List<string>();

    public List<Transform> Colliders = new List<Transform>();

    /// <summary>
    /// Finds the named colliders in the scene again, so parts loaded since are picked up.
    /// </summary>
    public void ResetColliderAction()
    {
        Colliders.Clear();
        for (int i = 0; i < ColliderNames.Count; i++)
        {
            GameObject obj = GameObject.Find(ColliderNames[i]);
            if (obj != null)
            {
                Colliders.Add(obj.transform);
            }
        }
    }
}

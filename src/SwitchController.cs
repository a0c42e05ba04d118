using System.Collections.Generic;
using UnityEngine;

public class SwitchController : MonoBehaviour
{
    public List<GameObject> ObjSet = new List<GameObject>();

    /// <summary>
    /// Shows ObjSet[index] and hides the rest; 0 is the default page.
    /// </summary>
    public void Switch(int index)
    {
        for (int i = 0; i < ObjSet.Count; i++)
        {
            ObjSet[i].SetActive(i == index);
        }
    }
}

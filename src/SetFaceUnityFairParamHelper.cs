/*
 * Holds one inspector float, fuColorLevel; Start does nothing with it.
 */
using UnityEngine;

public class SetFaceUnityFairParamHelper : MonoBehaviour
{
    public float fuColorLevel;
    void Start()
    {     
      
    }
}

/*
 * Component whose Start method is empty, so it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using NatCamU.Core;

public class MACRearCameraManager : MonoBehaviour 
{
    void Start()
    {

    }
    
}

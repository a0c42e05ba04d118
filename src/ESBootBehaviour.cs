/*
 * After DelayTime, checks face tracking every frame. While no face is tracked it shows the boot
 * mark's check object, and it hides that object once a face is found. _isLoadCheckFace makes both
 * calls fire only when the state changes, not on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ESBootBehaviour : MonoBehaviour
{
    public float DelayTime = 0.5f;
    private BootMarkBehaviour _bootMarkBehaviour;
    private int trackCount;
    private bool _isStartBoot = false;
    private bool _isLoadCheckFace;
    void Start()
    {

        _isStartBoot = false;
        if (_bootMarkBehaviour == null)
        {
            _bootMarkBehaviour = FindObjectOfType<BootMarkBehaviour>();
        }
        StartCoroutine("UpdateTextCor");
    }

    IEnumerator UpdateTextCor()
    {
        yield return new WaitForSeconds(DelayTime);
        _isStartBoot = true;
        // The loop ends once the component is disabled; disabling a component alone doesn't stop
        // its coroutines.
        while (this.enabled)
        {
            // A plain value such as 5 makes the coroutine wait one frame.
            yield return 5;
            if (_bootMarkBehaviour != null)
            {
                trackCount = FaceunityWorker.fu_IsTracking();

                if (trackCount != 0)
                {
                    if(_isLoadCheckFace)
                    {
                        _isLoadCheckFace = false;
                        if (_bootMarkBehaviour != null)
                        {
                            _bootMarkBehaviour.SetActiveCheckObj(false);
                        }
                    }
                }
                else
                {
                    if(!_isLoadCheckFace)
                    {
                        _isLoadCheckFace = true;
                        if (_bootMarkBehaviour != null)
                        {
                            _bootMarkBehaviour.SetActiveCheckObj(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the check object when disabled, whatever state the loop had reached.
    /// </summary>
    void OnDisable()
    {
        if (_bootMarkBehaviour != null)
        {
            _bootMarkBehaviour.SetActiveCheckObj(false);
        }
    }
}

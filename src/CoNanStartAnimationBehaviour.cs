/*
 * Shows AnimObj at start, waits StopAnimTime seconds (5 by default), then destroys AnimObj and
 * turns this component off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoNanStartAnimationBehaviour : MonoBehaviour
{
    public GameObject AnimObj;

    public float StopAnimTime=5f;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("WaitForPlayAnimCor");
    }

    IEnumerator WaitForPlayAnimCor()
    {
        if (!AnimObj.activeSelf)
        {
            SetActiveObj(AnimObj,true);
        }

        yield return new WaitForSeconds(StopAnimTime);
        // AnimObj is checked again because it may have been destroyed elsewhere during the wait.
        if (AnimObj)
        {
            Destroy(AnimObj);
        }
        enabled = false;
    }

    void SetActiveObj(GameObject obj,bool flag)
    {
        if (obj)
        {
            obj.SetActive(flag);
        }
    }
}

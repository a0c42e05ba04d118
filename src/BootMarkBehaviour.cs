using UnityEngine;

/// <summary>
/// Holds the hint shown while no face is tracked.
/// </summary>
public class BootMarkBehaviour : MonoBehaviour
{
    public GameObject CheckObj;

    public void SetActiveCheckObj(bool isActive)
    {
        if (CheckObj)
        {
            CheckObj.SetActive(isActive);
        }
    }
}

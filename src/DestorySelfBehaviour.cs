using UnityEngine;

/// <summary>
/// On VoiceBehavior's subtitle prefab: its iTween move ends by sending DestorySelf.
/// </summary>
public class DestorySelfBehaviour : MonoBehaviour
{
    private void DestorySelf()
    {
        Destroy(gameObject);
    }
}

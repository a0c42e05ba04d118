using UnityEngine;

//后摄管理器
public class CoNanRearCameraManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }
}

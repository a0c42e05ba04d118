/*
 * Builds a shadow object from the prefab at Resources path "Prefab/" plus ShadowObjName, parents
 * it to ParentObj, and shows or hides it to match the shadow setting held by an
 * ESSettingInfoAction found in the scene. On enable it subscribes to that component's switch event
 * and schedules SetShadowAction after ShadowWaitTime. SetShadowAction builds the shadow only when
 * the current setting is not "0". Later switch events reach ResetShadowAction, which builds the
 * object if it is missing and then activates it only for "1". OnDisable removes the subscription.
 */
using UnityEngine;
 
public class ESSetShadowObjAction : MonoBehaviour {
 
    private GameObject _loadShadowObj;
    public GameObject ParentObj;
    public string ShadowObjName = "model_shadow_01";
    private GameObject _shadowObj;
    private ESSettingInfoAction _eSSettingInfoAction;
    public float ShadowWaitTime = 0.1f;
 
    private void ShadowSwitchEvent(string isSwitching) {
        ResetShadowAction(isSwitching);
    }
 
    private void OnEnable() {
        _loadShadowObj =  Resources.Load("Prefab/" + ShadowObjName) as GameObject;
        if (_eSSettingInfoAction == null) {
            _eSSettingInfoAction = FindObjectOfType<ESSettingInfoAction>();
 
        }
 
        if (_eSSettingInfoAction != null) {
       
            _eSSettingInfoAction.OnShadowSwitchEvent += ShadowSwitchEvent;
      
        }
 
        // The delay gives the settings component, which may load its stored values in a coroutine,
        // time to set ShadowSwitch before it is read here. Values that arrive later still come
        // through the event.
        Invoke("SetShadowAction", ShadowWaitTime);
 
        
    }
 
  
    private void OnDisable() {
        if (_eSSettingInfoAction != null) {
            
            _eSSettingInfoAction.OnShadowSwitchEvent -= ShadowSwitchEvent;
 
        }
    }
 
    private void SetShadowAction() {
        // Only "0" blocks creation; any other value, including an empty string, builds the shadow.
        if (_eSSettingInfoAction == null ||_eSSettingInfoAction.ShadowSwitch == "0") {
            return;
        }
 
        if (_shadowObj == null) {
            if (_loadShadowObj != null) {
                _shadowObj =  Instantiate(_loadShadowObj, ParentObj.transform.position, Quaternion.identity);
                _shadowObj.transform.SetParent(ParentObj.transform);
                // The object is placed at the parent's position with identity rotation, then its
                // local rotation is zeroed so that it turns with ParentObj.
                _shadowObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
 
            }
 
        }
 
    }
 
    /// <summary>
    /// The shadow is created even when the switch is off, so after a "0" it exists but stays
    /// inactive; only "1" makes it visible.
    /// </summary>
    public void ResetShadowAction(string shadowSwitch) {
        if (_shadowObj == null) {
            if (_loadShadowObj == null) {
                _loadShadowObj = Resources.Load("Prefab/" + ShadowObjName) as GameObject;
            }
 
            if (_loadShadowObj != null) {
                _shadowObj = Instantiate(_loadShadowObj, ParentObj.transform.position, Quaternion.identity);
                _shadowObj.transform.SetParent(ParentObj.transform);
                _shadowObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
 
        if (_shadowObj != null) {
            _shadowObj.SetActive(shadowSwitch == "1" ? true : false);
        }
       
    }
 
 
}

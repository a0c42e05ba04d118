/*
 * Moves this object each frame so it stays horizontally under a character, keeping its own height.
 * It follows either the pelvis bone, offset 0.3 on z, or the midpoint of the two foot bones. Bones
 * are found by name with GameObject.Find and cached, and the lookup is retried every frame until
 * it succeeds.
 */
using UnityEngine;

public class ESUpdateShadowPosAction : MonoBehaviour {

    private GameObject _bip001Obj;
    public bool IsBipPelvis;
    public string Bip001ObjName = "Bip001 Pelvis";
    public string LeftObjName = "Bip001 L Foot";
    public string RightObjName = "Bip001 R Foot";
    private GameObject _leftBip001Obj;
    private GameObject _rightBip001Obj;

    // Update is called once per frame
    void Update () {
	    
        if (IsBipPelvis) {
            if (_bip001Obj == null) {
                _bip001Obj = GameObject.Find(Bip001ObjName);
            }
            if (_bip001Obj != null) {
                // Only x and z follow the bone; y stays where the object is.
                transform.position = new Vector3(_bip001Obj.transform.position.x, transform.position.y, _bip001Obj.transform.position.z+0.3f);
            }
        } else {
            if (_leftBip001Obj == null) {
                _leftBip001Obj = GameObject.Find(LeftObjName);
            }
            if (_rightBip001Obj == null) {
                _rightBip001Obj = GameObject.Find(RightObjName);
            }
            if (_leftBip001Obj != null && _rightBip001Obj != null) {
                // The midpoint of the feet: with the feet at x 1 and 3, x becomes 2.
                float x = (_leftBip001Obj.transform.position.x + _rightBip001Obj.transform.position.x)*0.5F;
                float z = (_leftBip001Obj.transform.position.z + _rightBip001Obj.transform.position.z)*0.5F;
                transform.position = new Vector3(x, transform.position.y, z);
            }
        }
	}
}

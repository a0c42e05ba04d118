/*
 * On start, when the array is still null, finds every ESAddDymicBoneCollider in the scene and
 * calls ResetColliderAction on each one in order.
 */
using UnityEngine;

public class ESAddExtraDymicBoneCollider : MonoBehaviour {

	private ESAddDymicBoneCollider [] _eSAddDymicBoneCollider; 

	// Use this for initialization
	void Start () {
		if (_eSAddDymicBoneCollider == null) {
			// 获得所有碰撞体组件
			_eSAddDymicBoneCollider = FindObjectsOfType<ESAddDymicBoneCollider> ();
		}
		if (_eSAddDymicBoneCollider != null) {
			// 逐个重置碰撞体
			for (int i = 0; i < _eSAddDymicBoneCollider.Length; i++) {
				_eSAddDymicBoneCollider [i].ResetColliderAction ();
			}
		}
	}
}

/*
 * Copies one tracked face's expression coefficients onto a skinned mesh's blend shapes each frame,
 * skipping the indices listed in FilterBlendShapeWeightSet. The face is chosen by the FaceId of a
 * GetMutilPeopleFaceIdBehaviour found on a parent, and its coefficient set is fetched once and
 * reused. While that face is not tracked, the unfiltered blend shapes are set once to 0.3.
 */
using System.Collections.Generic;
using UnityEngine;
using FaceunityUnity;
public class SetBlendShapeWeightFilterBehaviour : MonoBehaviour {
    /// <summary>
    /// Blend shape indices that are never written, whether by the normal path, the mirrored path or
    /// the reset.
    /// </summary>
    public List<int> FilterBlendShapeWeightSet = new List<int>();
    int blendShapeCount;
    public SkinnedMeshRenderer ObjSkinnedMeshRenderer;
    Mesh skinnedMesh;
    private Renderer _curRenderer;
    private GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;
    private CFaceUnityCoefficientSet _expressionData;
    public bool IsHideMeshRender=false;
    /// <summary>
    /// Swaps each left and right blend shape index for the mirrored camera. Its 46 entries match the
    /// 46 expression coefficients; blend shapes past them are not driven.
    /// </summary>
    private int[] mirrorBlendShape = {1,0,3,2,5,4,7,6,9,8,11,10,13,12,15,14,16,18,17,19,22,21,20,24,23,26,25,28,27,30,29,32,31,33,34,35,36,37,38,39,40,41,42,43,45,44};
    private bool _isFirstTrack=false;
    void Start() {

        if (_getMutilPeopleFaceIdBehaviour == null)
        {
            _getMutilPeopleFaceIdBehaviour = GetComponentInParent<GetMutilPeopleFaceIdBehaviour>();
        }

        if (ObjSkinnedMeshRenderer == null) {
            ObjSkinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
        }
        skinnedMesh = ObjSkinnedMeshRenderer.sharedMesh;
        blendShapeCount = skinnedMesh.blendShapeCount;
    }
    void Update ()
    {
       
        // A face counts as tracked only when more faces are tracked than its id. For example, with
        // FaceId 1 and a count of 1, Update returns here.
        if (FaceunityWorker.fu_IsTracking() <= _getMutilPeopleFaceIdBehaviour.FaceId) {
			// _isFirstTrack is true once the reset has run and is cleared at the end of a tracked
			// frame. As a result the 0.3 reset runs once per loss of tracking.
			if (!_isFirstTrack) {
				_isFirstTrack = true;
                ReSetBlendWeight(0.3f);
			}
			return;
		} 
        NeedBlendUpdateFlag();
        if (_expressionData == null&&_getMutilPeopleFaceIdBehaviour!=null) {
            _expressionData = _getMutilPeopleFaceIdBehaviour.GetExpressionData();
        }
        SetBlendShapeExpression();
		_isFirstTrack = false;
    }

    private void ReSetBlendWeight(float value) {
        if (blendShapeCount > 0) {
            for (int i = 0; i < blendShapeCount; i++) {
                if (IsCanSetBlendShapeWeight(i)) {
                    ObjSkinnedMeshRenderer.SetBlendShapeWeight(i, value);
                }
            }
        }
	}

	void NeedBlendUpdateFlag() {

		if (FaceunityWorker.instance == null || FaceunityWorker.instance.m_plugin_inited == 0) {
			return;
		}
        
    }

    private void SetBlendShapeExpression() {

        // After the negation, flag is true when the NatCam camera is not front-facing, which
        // selects the mirrored mapping.
        bool flag = NatCamU.Core.NatCam.Camera.Facing == NatCamU.Core.Facing.Front;
        flag = !flag;
        if (flag)
        {
            if (blendShapeCount > 0)
            {
                // Coefficient i writes blend shape mirrorBlendShape[i], so coefficient 0 drives
                // shape 1 and coefficient 16 drives shape 16. The filter is checked against the
                // target index.
                for (int i = 0; i < blendShapeCount && i < mirrorBlendShape.Length; i++)
                {
                    if (IsCanSetBlendShapeWeight(mirrorBlendShape[i]))
                    {

                        float expressData = _expressionData.m_data[i];
                        // The weight is the coefficient times 100, so a coefficient of 0.42
                        // becomes a weight of 42.
                        ObjSkinnedMeshRenderer.SetBlendShapeWeight(mirrorBlendShape[i], expressData * 100);
                    }
                }
            }
        }
        else {
            if (blendShapeCount > 0)
            {
                for (int i = 0; i < blendShapeCount && i < _expressionData.m_data.Length; i++)
                {
                    if (IsCanSetBlendShapeWeight(i))
                    {

                        float expressData = _expressionData.m_data[i];
                        ObjSkinnedMeshRenderer.SetBlendShapeWeight(i, expressData * 100);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns false when index appears anywhere in the filter list and true otherwise, including
    /// when the list is empty. Duplicate entries have no effect.
    /// </summary>
    private bool IsCanSetBlendShapeWeight(int index)
    {
        bool isSetPos = true;
        if (FilterBlendShapeWeightSet.Count > 0)
        {
            for (int i = 0; i < FilterBlendShapeWeightSet.Count; i++)
            {
                if (FilterBlendShapeWeightSet[i] == index)
                {
                    isSetPos = false;
                    break;
                }
            }
        }
        return isSetPos;
    }
}

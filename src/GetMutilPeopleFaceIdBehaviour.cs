using UnityEngine;

/// <summary>
/// Says which tracked face this object follows; the data getters return the tracker's live sets for
/// that face (null while there is no tracker), which it keeps refilling.
/// </summary>
public class GetMutilPeopleFaceIdBehaviour : MonoBehaviour
{
    public int FaceId;

    public CFaceUnityCoefficientSet GetExpressionData()
    {
        return FaceunityWorker.instance != null ? FaceunityWorker.instance.m_expression[FaceId] : null;
    }

    public CFaceUnityCoefficientSet GetMRotationData()
    {
        return FaceunityWorker.instance != null ? FaceunityWorker.instance.m_rotation[FaceId] : null;
    }

    public CFaceUnityCoefficientSet GetMPupilPosData()
    {
        return FaceunityWorker.instance != null ? FaceunityWorker.instance.m_pupil_pos[FaceId] : null;
    }

    /// <summary>
    /// Turns obj by this face's rotation on top of baseRotation. The values are read from the
    /// tracker; rotationSet is not read.
    /// </summary>
    public void SetRotaData(GameObject obj, Quaternion baseRotation, float[] rotationSet, float scale)
    {
        float[] rot = GetMRotationData().m_data;
        obj.transform.rotation = new Quaternion(rot[0], rot[1], rot[2], rot[3]) * baseRotation;
    }

    /// <summary>
    /// As SetRotaData, and places obj at this face's translation times scale.
    /// </summary>
    public void SetTranAndRotaData(GameObject obj, Quaternion baseRotation, float[] translationSet, float[] rotationSet, float scale)
    {
        SetRotaData(obj, baseRotation, rotationSet, scale);
        float[] tran = FaceunityWorker.instance.m_translation[FaceId].m_data;
        obj.transform.position = new Vector3(tran[0], tran[1], tran[2]) * scale;
    }
}

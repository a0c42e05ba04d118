/*
 * Turns per-frame face-tracking coefficients into named start/end expression events for the mouth,
 * brows, sneer, lip pucker and dimples. Awake caches the five detector components and the
 * face-data source, Start fetches the coefficient set and subscribes to each detector's
 * TriggerEvent, and Update feeds selected coefficients into the detectors while a face is tracked.
 * Each detector decides when a threshold is crossed and raises Open or Close. The matching handler
 * here re-raises that as a parameterless event whose sender is this gameObject, so listeners never
 * need to reference the detectors.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BrowsEventController))]
[RequireComponent(typeof(LipsPuckerAllEventController))]
[RequireComponent(typeof(MouthDimpleEventController))]
[RequireComponent(typeof(MouthsEventController))]
[RequireComponent(typeof(SneerEventController))]
public class BasicExpressionEventController : MonoBehaviour
{
    /// <summary>
    /// Not a required component, so it may be missing. In that case _expressionData keeps whatever
    /// the inspector assigned and is never refreshed from here.
    /// </summary>
    private GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;
    private MouthsEventController _mouthsEventController;
    private BrowsEventController _browsEventController;
    private SneerEventController _sneerEventController;
    private LipsPuckerAllEventController _lipsPuckerAllEventController;
    private MouthDimpleEventController _mouthDimpleEventController;

    /// <summary>
    /// Public and therefore settable in the inspector. Start replaces it only when the face-data
    /// behaviour is found. Update reads its m_data array every frame.
    /// </summary>
    public CFaceUnityCoefficientSet _expressionData;

    #region 嘟嘴
    public event EventHandler OnLipsPuckerSatrtStatused;
    public event EventHandler OnLipsPuckerEndStatused;
    #endregion

    #region 张嘴
    public event EventHandler OnOpenMouthStatused;
    public event EventHandler OnCloseMouthStatused;
    #endregion

    #region 冷笑
    public event EventHandler OnSneerStartStatused;
    public event EventHandler OnSneerEndStatused;
    #endregion

    #region 眉毛上动
    public event EventHandler OnBrowsStartStatused;
    public event EventHandler OnBrowsEndStatused;
    #endregion

    #region 酒窝
    public event EventHandler OnMouthDimpleStartStatused;
    public event EventHandler OnMouthDimpleEndStatused;
    #endregion

    void Awake()
    {
        // Lookups run in Awake so every component is cached before Start subscribes to their
        // events.
        GetEventComponent();
    }

    void Start()
    {
        // Without this behaviour the coefficient set is not fetched, and SetExPressionInsertData
        // exits early while _expressionData is null.
        if (_getMutilPeopleFaceIdBehaviour != null)
        {
            _expressionData = _getMutilPeopleFaceIdBehaviour.GetExpressionData();
        }
        // Relies on the RequireComponent attributes, so each detector lookup returns a component
        // and the += calls do not hit null.
        SetEventTriggerEvent();
    }

    void Update()
    {
        // A zero result means no face is tracked. The detectors then get no new values and keep
        // their last status, so no Close event fires on face loss.
        if (FaceunityWorker.fu_IsTracking() != 0)
        {
            SetExPressionInsertData();
        }
    }

    void GetEventComponent()
    {
        if (_mouthsEventController == null)
        {
            _mouthsEventController = GetComponent<MouthsEventController>();
        }
        if (_sneerEventController == null)
        {
            _sneerEventController = GetComponent<SneerEventController>();
        }
        if (_browsEventController == null)
        {
            _browsEventController = GetComponent<BrowsEventController>();
        }
        if (_lipsPuckerAllEventController == null)
        {
            _lipsPuckerAllEventController = GetComponent<LipsPuckerAllEventController>();
        }
        if (_mouthDimpleEventController == null)
        {
            _mouthDimpleEventController = GetComponent<MouthDimpleEventController>();
        }
        if (_getMutilPeopleFaceIdBehaviour == null)
        {
            _getMutilPeopleFaceIdBehaviour = GetComponent<GetMutilPeopleFaceIdBehaviour>();
        }
    }

    void SetEventTriggerEvent()
    {
        _mouthsEventController.TriggerEvent += OnMouthEvent;
        _sneerEventController.TriggerEvent += OnSneerEvent;
        _browsEventController.TriggerEvent += OnBrowsEvent;
        _lipsPuckerAllEventController.TriggerEvent += OnLipsPuckerAllEvent;
        _mouthDimpleEventController.TriggerEvent += OnMouthDimpleEvent;
    }


    /// <summary>
    /// Action values other than Open and Close are ignored, and the same holds for the four
    /// handlers below.
    /// </summary>
    void OnLipsPuckerAllEvent(object sender, TriggerDoubleEventArgs e)
    {
        if (e.Action == TriggerActions.Close)
        {
            OnLipsPuckerEndStatusedEvent();
        }
        else if (e.Action == TriggerActions.Open)
        {
            OnLipsPuckerSatrtStatusedEvent();
        }
        else
        {
            //没有其他状态;
        }
    }
    void OnMouthEvent(object sender, TriggerEventArgs e)
    {
        if (e.Action == TriggerActions.Close)
        {
            OnCloseMouthStatusedEvent();
        }
        else if (e.Action == TriggerActions.Open)
        {
            OnOpenMouthStatusedEvent();
        }
        else
        {
            //没有其他状态;
        }
    }
    void OnSneerEvent(object sender, TriggerEventArgs e)
    {
        if (e.Action == TriggerActions.Close)
        {
            OnSneerEndStatusedEvent();
        }
        else if (e.Action == TriggerActions.Open)
        {
            OnSneerStartStatusedEvent();
        }
        else
        {
            //没有其他状态;
        }
    }
    void OnBrowsEvent(object sender, TriggerDoubleEventArgs e)
    {
        if (e.Action == TriggerActions.Close)
        {
            OnBrowsEndStatusedEvent();
        }
        else if (e.Action == TriggerActions.Open)
        {
            OnBrowsStartStatusedEvent();
        }
        else
        {
            //没有其他状态;
        }
    }
    void OnMouthDimpleEvent(object sender, TriggerDoubleEventArgs e)
    {
        if (e.Action == TriggerActions.Close)
        {
            OnMouthDimpleEndStatusedEvent();
        }
        else if (e.Action == TriggerActions.Open)
        {
            OnMouthDimpleStartStatusedEvent();
        }
        else
        {
            //没有其他状态;
        }
    }
    void SetExPressionInsertData()
    {
        if (_expressionData == null)
        {
            return;
        }
        // Only emptiness is checked. The array must still be long enough for the largest
        // FaceUnityCoefficient index read below, or indexing throws.
        if (_expressionData.m_data == null || _expressionData.m_data.Length == 0)
        {
            return;
        }
        // Unity's bool conversion on a component is false for both null and destroyed components,
        // so a removed detector is skipped rather than throwing.
        if (_mouthsEventController)
        {
            // Mouth and sneer detectors take one coefficient. Brows, pucker and dimple detectors
            // take two, and each applies its own combined threshold rule.
            _mouthsEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_func_open]);
        }
        if (_sneerEventController)
        {
            _sneerEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_noseSneer]);
        }
        if (_browsEventController)
        {
            _browsEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowInnerUp], _expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowOuterUp]);
        }
        if (_lipsPuckerAllEventController)
        {
            _lipsPuckerAllEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_funnel], _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_pucker]);
        }
        if (_mouthDimpleEventController)
        {
            _mouthDimpleEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleLeft], _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleRight]);
        }
    }
    void OnLipsPuckerSatrtStatusedEvent()
    {
        // The null check skips raising when nothing has subscribed. Each raise method below
        // follows the same pattern with gameObject as sender and EventArgs.Empty.
        if (OnLipsPuckerSatrtStatused != null)
        {
            OnLipsPuckerSatrtStatused(gameObject, EventArgs.Empty);
        }
    }
    void OnLipsPuckerEndStatusedEvent()
    {
        if (OnLipsPuckerEndStatused != null)
        {
            OnLipsPuckerEndStatused(gameObject, EventArgs.Empty);
        }
    }

    void OnOpenMouthStatusedEvent()
    {
        if (OnOpenMouthStatused != null)
        {
            OnOpenMouthStatused(gameObject, EventArgs.Empty);
        }
    }
    void OnCloseMouthStatusedEvent()
    {
        if (OnCloseMouthStatused != null)
        {
            OnCloseMouthStatused(gameObject, EventArgs.Empty);
        }
    }
    void OnSneerStartStatusedEvent()
    {
        if (OnSneerStartStatused != null)
        {
            OnSneerStartStatused(gameObject, EventArgs.Empty);
        }
    }
    void OnSneerEndStatusedEvent()
    {
        if (OnSneerEndStatused != null)
        {
            OnSneerEndStatused(gameObject, EventArgs.Empty);
        }
    }
    void OnBrowsStartStatusedEvent()
    {
        if (OnBrowsStartStatused != null)
        {
            OnBrowsStartStatused(gameObject, EventArgs.Empty);
        }
    }
    void OnBrowsEndStatusedEvent()
    {
        if (OnBrowsEndStatused != null)
        {
            OnBrowsEndStatused(gameObject, EventArgs.Empty);
        }
    }
    void OnMouthDimpleStartStatusedEvent()
    {
        if (OnMouthDimpleStartStatused != null)
        {
            OnMouthDimpleStartStatused(gameObject, EventArgs.Empty);
        }
    }
    void OnMouthDimpleEndStatusedEvent()
    {
        if (OnMouthDimpleEndStatused != null)
        {
            OnMouthDimpleEndStatused(gameObject, EventArgs.Empty);
        }
    }
}

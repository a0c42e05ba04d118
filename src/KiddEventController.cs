/*
 * Feeds per-frame face-tracking coefficients and head rotation into a set of expression detectors
 * on the same GameObject, and re-publishes what they report as plain start and end events. Awake
 * caches the detector components. Start subscribes a handler to each detector's TriggerEvent and
 * fetches the expression data holder. Update pushes the relevant values into every detector
 * present, but only while the tracker reports a face. Each handler turns TriggerActions.Open into
 * a Start or Started event and TriggerActions.Close into an End or Ended event, raised with this
 * GameObject as sender. StartCoNanEffectEvent is separate and is raised only through the public
 * AddCoNanEventListener.
 */
using System;
using UnityEngine;

/// <summary>
/// When this component is added, the RequireComponent attributes make Unity add the face id
/// behaviour and each detector as well, so the GetComponent lookups in Awake normally find all of
/// them.
/// </summary>
[RequireComponent(typeof(GetMutilPeopleFaceIdBehaviour))]
[RequireComponent(typeof(BrowsUpAndOpenMouthEventController))]
[RequireComponent(typeof(MouthsEventController))]
[RequireComponent(typeof(FaceDownEventController))]
[RequireComponent(typeof(BrowsEventController))]
[RequireComponent(typeof(LipsPuckerAllEventController))]
[RequireComponent(typeof(MouthDimpleEventController))]
[RequireComponent(typeof(SneerEventController))]
[RequireComponent(typeof(SneerAndMouthDimpleEventController))]
[RequireComponent(typeof(SneerAndOpenMouthEventController))]
[RequireComponent(typeof(LipsPuckerAndFaceLeftOrRightEventController))]
[RequireComponent(typeof(BlinkEventController))]
[RequireComponent(typeof(MouthDimpleAndBrowsEventController))]
public class KiddEventController : MonoBehaviour {
    /// <summary>
    /// Signature for StartCoNanEffectEvent; the args carry the EffectEventStatusType given to
    /// AddCoNanEventListener.
    /// </summary>
    public delegate void StartCoNanEffectEventHandler(object sender, StartCoNanEffectEventArgs e);

    public event StartCoNanEffectEventHandler StartCoNanEffectEvent;
    /// <summary>
    /// Raises StartCoNanEffectEvent at once, with this component as sender and a new
    /// StartCoNanEffectEventArgs wrapping type. With no subscribers, the null check makes the call
    /// a no-op.
    /// </summary>
    public void AddCoNanEventListener(EffectEventStatusType type) {
        if (StartCoNanEffectEvent != null) {
            StartCoNanEffectEvent(this, new StartCoNanEffectEventArgs(type));
        }
    }

    /// <summary>
    /// Source of the coefficient set, read once in Start. If this stays null, _expressionData stays
    /// null and Update never forwards anything.
    /// </summary>
    private GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;
    /// <summary>
    /// Cached detectors, one per expression. Each receives its inputs in SetExPressionInsertData
    /// and reports back through TriggerEvent to a handler below. A field left null is skipped in
    /// every method.
    /// </summary>
    private BrowsUpAndOpenMouthEventController _browsUpAndOpenMouthEventController;
    private MouthsEventController _mouthsEventController;
    private FaceDownEventController _faceDownEventController;
    private BrowsEventController _browsEventController;
    private SneerEventController _sneerEventController;
    private LipsPuckerAllEventController _lipsPuckerAllEventController;
    private MouthDimpleEventController _mouthDimpleEventController;
    private SneerAndMouthDimpleEventController _sneerAndMouthDimpleEventController;
    private SneerAndOpenMouthEventController _sneerAndOpenMouthEventController;
    private LipsPuckerAndFaceLeftOrRightEventController _lipsPuckerAndFaceLeftOrRightEventController;
    private BlinkEventController _blinkEventController;
    private MouthDimpleAndBrowsEventController _mouthDimpleAndBrowsEventController;

    /// <summary>
    /// Coefficient array holder, indexed by casting FaceUnityCoefficient values to int. The
    /// reference is taken once in Start and read every frame after that.
    /// </summary>
    private CFaceUnityCoefficientSet _expressionData;

    #region triggerStatused Event
    /// <summary>
    /// Public start/end pairs re-raised from the detectors. Every one is raised with this
    /// GameObject as sender and EventArgs.Empty, so subscribers learn only which expression began
    /// or ended, not any coefficient values.
    /// </summary>
    public event EventHandler OnBrowsUpAndOpenMouthStarted;
    public event EventHandler OnBrowsUpAndOpenMouthEnded;

    public event EventHandler OnOpenMouthStarted;
    public event EventHandler OnOpenMouthEnded;

    public event EventHandler OnFaceDownStarted;
    public event EventHandler OnFaceDownEnded;

    public event EventHandler OnSneerStartStatused;
    public event EventHandler OnSneerEndStatused;

    public event EventHandler OnBrowsStartStatused;
    public event EventHandler OnBrowsEndStatused;

    public event EventHandler OnMouthDimpleStartStatused;
    public event EventHandler OnMouthDimpleEndStatused;

    public event EventHandler OnLipsPuckerStartStatused;
    public event EventHandler OnLipsPuckerEndStatused;

    public event EventHandler OnSneerAndMouthDimpleStartStatused;
    public event EventHandler OnSneerAndMouthDimpleEndStatused;

    public event EventHandler OnSneerAndOpenMouthStartStatused;
    public event EventHandler OnSneerAndOpenMouthEndStatused;

    public event EventHandler OnLipsPuckerAndFaceLeftOrRightStartStatused;
    public event EventHandler OnLipsPuckerAndFaceLeftOrRightEndStatused;

    public event EventHandler OnBlinkStartStatused;
    public event EventHandler OnBlinkEndStatused;

    public event EventHandler OnMouthDimpleAndBrowsStarted;
    public event EventHandler OnMouthDimpleAndBrowsEnded;
    #endregion
    /// <summary>
    /// When true, head rotation for the face-down and left/right detectors is read from SubRotation
    /// instead of this transform. SubRotation must then be assigned, or SetExPressionInsertData
    /// throws a NullReferenceException on the first tracked frame.
    /// </summary>
    [SerializeField] public bool iSTranRota = false;
    [SerializeField] public GameObject SubRotation = null;
    /// <summary>
    /// Awake runs before Start on this object, so the detector fields are filled before Start
    /// subscribes to them.
    /// </summary>
    private void Awake() {
        GetEventComponent();
    }

    /// <summary>
    /// Subscribing here relies on the fields Awake cached. A detector that was missing then gets no
    /// handler and is also skipped when data is inserted.
    /// </summary>
    private void Start() {
        SetEventTriggerEvent();

        if (_getMutilPeopleFaceIdBehaviour != null) {
            _expressionData = _getMutilPeopleFaceIdBehaviour.GetExpressionData();
        }
    }

    private void Update() {
        // A zero from the tracker means no face is tracked, so no detector receives input this
        // frame.
        if (FaceunityWorker.fu_IsTracking() == 0) {
            return;
        }
        if (_expressionData == null) {
            return;
        }
        SetExPressionInsertData();
    }

    /// <summary>
    /// 获取继承了TriggerEventController物体上各种情感控制相关的组件
    /// </summary>
    private void GetEventComponent() {
        // Each lookup runs only while its field is still null, so a reference already set is kept.
        // GetComponent returns null for an absent component, and every later use checks for that.
        if (_getMutilPeopleFaceIdBehaviour == null) {
            _getMutilPeopleFaceIdBehaviour = GetComponent<GetMutilPeopleFaceIdBehaviour>();
        }
        if (_browsUpAndOpenMouthEventController == null) {
            _browsUpAndOpenMouthEventController = GetComponent<BrowsUpAndOpenMouthEventController>();
        }
        if (_mouthsEventController == null) {
            _mouthsEventController = GetComponent<MouthsEventController>();
        }
        if (_faceDownEventController == null) {
            _faceDownEventController = GetComponent<FaceDownEventController>();
        }
        if (_sneerEventController == null) {
            _sneerEventController = GetComponent<SneerEventController>();
        }
        if (_browsEventController == null) {
            _browsEventController = GetComponent<BrowsEventController>();
        }
        if (_lipsPuckerAllEventController == null) {
            _lipsPuckerAllEventController = GetComponent<LipsPuckerAllEventController>();
        }
        if (_mouthDimpleEventController == null) {
            _mouthDimpleEventController = GetComponent<MouthDimpleEventController>();
        }
        if (_sneerAndMouthDimpleEventController == null) {
            _sneerAndMouthDimpleEventController = GetComponent<SneerAndMouthDimpleEventController>();
        }
        if (_sneerAndOpenMouthEventController == null) {
            _sneerAndOpenMouthEventController = GetComponent<SneerAndOpenMouthEventController>();
        }
        if (_lipsPuckerAndFaceLeftOrRightEventController == null) {
            _lipsPuckerAndFaceLeftOrRightEventController = GetComponent<LipsPuckerAndFaceLeftOrRightEventController>();
        }
        if (_blinkEventController == null) {
            _blinkEventController = GetComponent<BlinkEventController>();
        }
        if (_mouthDimpleAndBrowsEventController == null) {
            _mouthDimpleAndBrowsEventController = GetComponent<MouthDimpleAndBrowsEventController>();
        }
    }

    /// <summary>
    /// 设置动作检测触发的各种函数
    /// </summary>
    private void SetEventTriggerEvent() {
        // Handlers are added with +=, so a second call would subscribe each one again and every
        // public event would then fire twice per report. Start calls this once. Some checks use !=
        // null and others Unity's implicit bool, which also treats a destroyed component as
        // absent.
        if (_browsUpAndOpenMouthEventController != null) {
            _browsUpAndOpenMouthEventController.TriggerEvent += OnBrowsUpAndOpenMouthEvent;
        }
        if (_mouthsEventController != null) {
            _mouthsEventController.TriggerEvent += OnMouthEvent;
        }
        if (_faceDownEventController != null) {
            _faceDownEventController.TriggerEvent += OnFaceDownEvent;
        }
        if (_sneerEventController) {
            _sneerEventController.TriggerEvent += OnSneerEvent;
        }
        if (_browsEventController) {
            _browsEventController.TriggerEvent += OnBrowsEvent;
        }
        if (_lipsPuckerAllEventController) {
            _lipsPuckerAllEventController.TriggerEvent += OnLipsPuckerAllEvent;
        }
        if (_mouthDimpleEventController) {
            _mouthDimpleEventController.TriggerEvent += OnMouthDimpleEvent;
        }
        if (_sneerAndMouthDimpleEventController) {
            _sneerAndMouthDimpleEventController.TriggerEvent += OnSneerAndMouthDimpleEvent;
        }
        if (_sneerAndOpenMouthEventController) {
            _sneerAndOpenMouthEventController.TriggerEvent += OnSneerAndOpenMouthEvent;
        }
        if (_lipsPuckerAndFaceLeftOrRightEventController) {
            _lipsPuckerAndFaceLeftOrRightEventController.TriggerEvent += OnLipsPuckerAndFaceLeftOrRightEvent;
        }
        if (_blinkEventController) {
            _blinkEventController.TriggerEvent += OnBlinkEvent;
        }
        if (_mouthDimpleAndBrowsEventController) {
            _mouthDimpleAndBrowsEventController.TriggerEvent += OnMouthDimpleAndBrowsEvent;
        }
    }

    /// <summary>
    /// Each handler below maps its detector's Open action to the matching Start or Started event
    /// and Close to the matching End or Ended event. Any other TriggerActions value is ignored. The
    /// args types differ by detector, but only Action is read.
    /// </summary>
    private void OnBlinkEvent(object sender, TriggerDoubleEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnBlinkEndStatusedEvent();
                break;
            case TriggerActions.Open:
                OnBlinkStartStatusedEvent();
                break;
            default:
                break;
        }
    }

    private void OnLipsPuckerAndFaceLeftOrRightEvent(object sender, TriggerMutilEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnLipsPuckerAndFaceLeftOrRightEndStatusedEvent();
                break;
            case TriggerActions.Open:
                OnLipsPuckerAndFaceLeftOrRightStartStatusedEvent();
                break;
            default:
                break;
        }
    }

    private void OnSneerAndOpenMouthEvent(object sender, TriggerDoubleEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnSneerAndOpenMouthEndStatusedEvent();
                break;
            case TriggerActions.Open:
                OnSneerAndOpenMouthStartStatusedEvent();
                break;
            default:
                break;
        }
    }

    private void OnSneerAndMouthDimpleEvent(object sender, TriggerThreeEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnSneerAndMouthDimpleEndStatusedEvent();
                break;
            case TriggerActions.Open:
                OnSneerAndMouthDimpleStartStatusedEvent();
                break;
            default:
                break;
        }
    }

    private void OnLipsPuckerAllEvent(object sender, TriggerDoubleEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnLipsPuckerEndStatusedEvent();
                break;
            case TriggerActions.Open:
                OnLipsPuckerStartStatusedEvent();
                break;
            default:
                break;
        }
    }

    private void OnSneerEvent(object sender, TriggerEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnSneerEndStatusedEvent();
                break;
            case TriggerActions.Open:
                OnSneerStartStatusedEvent();
                break;
            default:
                break;
        }
    }
    private void OnBrowsEvent(object sender, TriggerDoubleEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnBrowsEndStatusedEvent();
                break;
            case TriggerActions.Open:
                OnBrowsStartStatusedEvent();
                break;
            default:
                break;
        }
    }

    private void OnMouthDimpleEvent(object sender, TriggerDoubleEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnMouthDimpleEndStatusedEvent();
                break;
            case TriggerActions.Open:
                OnMouthDimpleStartStatusedEvent();
                break;
            default:
                break;
        }
    }

    private void OnFaceDownEvent(object sender, TriggerEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnFaceDownEndedEvent();
                break;
            case TriggerActions.Open:
                OnFaceDownStartedEvent();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The mouth detector's Open and Close map to the OpenMouth started and ended events.
    /// </summary>
    private void OnMouthEvent(object sender, TriggerEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnOpenMouthEndedEvent();
                break;
            case TriggerActions.Open:
                OnOpenMouthStartedEvent();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The brows-up-and-open-mouth detector reports with TriggerThreeEventArgs, matching the three
    /// values it is fed below.
    /// </summary>
    private void OnBrowsUpAndOpenMouthEvent(object sender, TriggerThreeEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnBrowsUpAndOpenMouthEndedEvent();
                break;
            case TriggerActions.Open:
                OnBrowsUpAndOpenMouthStartedEvent();
                break;
            default:
                break;
        }
    }

    private void OnMouthDimpleAndBrowsEvent(object sender, TriggerMutilEventArgs e) {
        switch (e.Action) {
            case TriggerActions.Close:
                OnMouthDimpleAndBrowsEndedEvent();
                break;
            case TriggerActions.Open:
                OnMouthDimpleAndBrowsStartedEvent();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 计算检测是否触发动作条件时，每一项动作相应的系数值
    /// </summary>
    private void SetExPressionInsertData() {
        // Repeats Update's null check, so the method also returns early if it is called while no
        // coefficient set is held.
        if (_expressionData == null) {
            return;
        }
        // Each present detector receives only the coefficients it uses, all read from the same set
        // in this frame. Argument order must match that detector's InsertData, e.g. here inner
        // brow, then outer brow, then mouth open.
        if (_browsUpAndOpenMouthEventController) {
            _browsUpAndOpenMouthEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowInnerUp],//眉毛内侧系数
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowOuterUp],//眉毛外侧系数
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_func_open]);//嘴张开程度系数
        }

        if (_browsEventController) {
            _browsEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowInnerUp],//眉毛内侧系数
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowOuterUp]);//眉毛外侧系数
        }
        // Funnel comes first and pucker second, the same order used for the left/right pucker
        // detector below.
        if (_lipsPuckerAllEventController) {
            _lipsPuckerAllEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_funnel],//嘴唇紧缩系数
            _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_pucker]);//噘嘴系数
        }
        if (_mouthDimpleEventController) {
            _mouthDimpleEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleLeft],//左侧嘴角酒窝
            _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleRight]);//右侧嘴角酒窝
        }
        // The sneer-and-dimple detector gets nose sneer first, then left and right dimple. The
        // sneer-and-open-mouth detector below gets nose sneer, then mouth open.
        if (_sneerAndMouthDimpleEventController) {
            _sneerAndMouthDimpleEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_noseSneer],//嘴鼻子皱起系数
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleLeft],//左侧嘴角酒窝
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleRight]);//右侧嘴角酒窝
        }
        if (_sneerAndOpenMouthEventController) {
            _sneerAndOpenMouthEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_noseSneer],//嘴鼻子皱起系数
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_func_open]);//嘴张开程度系数
        }

        if (_mouthsEventController) {
            _mouthsEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_func_open]);//嘴张开程度系数
        }
        // The face-down detector gets the z component of a local rotation quaternion, a value
        // between -1 and 1 rather than an angle in degrees. With iSTranRota set, the quaternion
        // comes from SubRotation.
        if (!iSTranRota) {
            if (_faceDownEventController) {
                _faceDownEventController.InsertData(transform.localRotation.z);
            }
        }
        else
        {
            if (_faceDownEventController) {
                _faceDownEventController.InsertData(SubRotation.transform.localRotation.z);
            }
        }
        if (_sneerEventController) {
            _sneerEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_noseSneer]);//嘴鼻子皱起系数
        }
        // eulerAngles.y is in degrees from 0 up to 360. A small turn one way reads near 0 (e.g.
        // 10), and the same turn the other way reads near 360 (e.g. 350). The same y value is
        // passed as both of the last two arguments.
        if (!iSTranRota)
        {
            if (_lipsPuckerAndFaceLeftOrRightEventController) {
                _lipsPuckerAndFaceLeftOrRightEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_funnel],//嘴唇紧缩系数
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_pucker],//噘嘴系数
                transform.eulerAngles.y, transform.eulerAngles.y);
            }
        }
        else
        {
            if (_lipsPuckerAndFaceLeftOrRightEventController) {
                _lipsPuckerAndFaceLeftOrRightEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_funnel],//嘴唇紧缩系数
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_pucker],//噘嘴系数
                SubRotation.transform.eulerAngles.y, SubRotation.transform.eulerAngles.y);
            }
        }
        // Left and right eye closure are passed as separate values, left first.
        if (_blinkEventController) {
            _blinkEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_EyeBlink_L],//左眼闭合系数
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_EyeBlink_R]);//右眼闭合系数
        }
        // Argument order is left dimple, right dimple, inner brow, outer brow; the trailing
        // comment covers the last two.
        if (_mouthDimpleAndBrowsEventController) {
            _mouthDimpleAndBrowsEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleLeft],//左侧嘴角酒窝
             _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleRight],//右侧嘴角酒窝
            _expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowInnerUp], 
            _expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowOuterUp]);//眉毛内侧系数,眉毛外侧系数
        }
    }

    #region Raise triggerStatused Event
    /// <summary>
    /// 触发眉毛上扬和嘴张开动作的时候触发相应的回调
    /// </summary>
    private void OnBrowsUpAndOpenMouthStartedEvent() {
        // Every raise method checks for subscribers first, because invoking an event that has none
        // throws a NullReferenceException. Passing gameObject rather than this gives subscribers
        // the GameObject as sender.
        if (OnBrowsUpAndOpenMouthStarted != null) {
            OnBrowsUpAndOpenMouthStarted(gameObject, EventArgs.Empty);
        }
    }

    private void OnBrowsUpAndOpenMouthEndedEvent() {
        if (OnBrowsUpAndOpenMouthEnded != null) {
            OnBrowsUpAndOpenMouthEnded(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 触发嘴张开动作的时候触发相应的回调
    /// </summary>
    private void OnOpenMouthStartedEvent() {
        if (OnOpenMouthStarted != null) {
            OnOpenMouthStarted(gameObject, EventArgs.Empty);
        }
    }
    private void OnOpenMouthEndedEvent() {
        if (OnOpenMouthEnded != null) {
            OnOpenMouthEnded(gameObject, EventArgs.Empty);
        }
    }


    /// <summary>
    /// 触发低头动作的时候触发相应的回调
    /// </summary>
    private void OnFaceDownStartedEvent() {
        if (OnFaceDownStarted != null) {
            OnFaceDownStarted(gameObject, EventArgs.Empty);
        }
    }
    /// <summary>
    /// Raised when the face-down detector reports Close, after being fed rotation rather than a
    /// face coefficient.
    /// </summary>
    private void OnFaceDownEndedEvent() {
        if (OnFaceDownEnded != null) {
            OnFaceDownEnded(gameObject, EventArgs.Empty);
        }
    }
    /// <summary>
    /// 鼻子皱起
    /// </summary>
    private void OnSneerStartStatusedEvent() {
        if (OnSneerStartStatused != null) {
            OnSneerStartStatused(gameObject, EventArgs.Empty);
        }
    }

    private void OnSneerEndStatusedEvent() {
        if (OnSneerEndStatused != null) {
            OnSneerEndStatused(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 额头收缩，眉毛上扬
    /// </summary>
    private void OnBrowsStartStatusedEvent() {
        if (OnBrowsStartStatused != null) {
            OnBrowsStartStatused(gameObject, EventArgs.Empty);
        }
    }
    private void OnBrowsEndStatusedEvent() {
        if (OnBrowsEndStatused != null) {
            OnBrowsEndStatused(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 酒窝
    /// </summary>
    private void OnMouthDimpleStartStatusedEvent() {
        if (OnMouthDimpleStartStatused != null) {
            OnMouthDimpleStartStatused(gameObject, EventArgs.Empty);
        }
    }
    private void OnMouthDimpleEndStatusedEvent() {
        if (OnMouthDimpleEndStatused != null) {
            OnMouthDimpleEndStatused(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 嘴巴打开呈圆点状
    /// </summary>
    private void OnLipsPuckerStartStatusedEvent() {
        if (OnLipsPuckerStartStatused != null) {
            OnLipsPuckerStartStatused(gameObject, EventArgs.Empty);
        }
    }
    private void OnLipsPuckerEndStatusedEvent() {
        if (OnLipsPuckerEndStatused != null) {
            OnLipsPuckerEndStatused(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 鼻子皱起酒窝
    /// </summary>
    private void OnSneerAndMouthDimpleStartStatusedEvent() {
        if (OnSneerAndMouthDimpleStartStatused != null) {
            OnSneerAndMouthDimpleStartStatused(gameObject, EventArgs.Empty);
        }
    }
    private void OnSneerAndMouthDimpleEndStatusedEvent() {
        if (OnSneerAndMouthDimpleEndStatused != null) {
            OnSneerAndMouthDimpleEndStatused(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 鼻子皱起嘴巴张开
    /// </summary>
    private void OnSneerAndOpenMouthStartStatusedEvent() {
        if (OnSneerAndOpenMouthStartStatused != null) {
            OnSneerAndOpenMouthStartStatused(gameObject, EventArgs.Empty);
        }
    }
    private void OnSneerAndOpenMouthEndStatusedEvent() {
        if (OnSneerAndOpenMouthEndStatused != null) {
            OnSneerAndOpenMouthEndStatused(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 嘴巴紧缩偏左或者偏右
    /// </summary>
    private void OnLipsPuckerAndFaceLeftOrRightStartStatusedEvent() {
        if (OnLipsPuckerAndFaceLeftOrRightStartStatused != null) {
            OnLipsPuckerAndFaceLeftOrRightStartStatused(gameObject, EventArgs.Empty);
        }
    }
    private void OnLipsPuckerAndFaceLeftOrRightEndStatusedEvent() {
        if (OnLipsPuckerAndFaceLeftOrRightEndStatused != null) {
            OnLipsPuckerAndFaceLeftOrRightEndStatused(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 左右眼分别闭合，左右眼分别睁开
    /// </summary>
    private void OnBlinkStartStatusedEvent() {
        if (OnBlinkStartStatused != null) {
            OnBlinkStartStatused(gameObject, EventArgs.Empty);
        }
    }
    /// <summary>
    /// Raised on the blink detector's Close. Its Open raises the start event above.
    /// </summary>
    private void OnBlinkEndStatusedEvent() {
        if (OnBlinkEndStatused != null) {
            OnBlinkEndStatused(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 害羞：嘴角裂开，眉毛向内压低
    /// </summary>
    private void OnMouthDimpleAndBrowsStartedEvent() {
        if (OnMouthDimpleAndBrowsStarted != null) {
            OnMouthDimpleAndBrowsStarted(gameObject, EventArgs.Empty);
        }
    }
    /// <summary>
    /// Like every pair here, this fires once for each Open or Close its detector reports; this
    /// class keeps no state of its own about which expressions are active.
    /// </summary>
    private void OnMouthDimpleAndBrowsEndedEvent() {
        if (OnMouthDimpleAndBrowsEnded != null) {
            OnMouthDimpleAndBrowsEnded(gameObject, EventArgs.Empty);
        }
    }
    #endregion

}

/*
 * Collects face-tracking expression coefficients each frame and passes them to nine sibling
 * detector components, then turns each detector's Open and Close triggers into named start and end
 * events for outside listeners. Awake caches the required components, and Start subscribes to
 * every detector's TriggerEvent and fetches the coefficient set once from
 * GetMutilPeopleFaceIdBehaviour. Update feeds data only while FaceunityWorker.fu_IsTracking()
 * returns nonzero and a coefficient set exists. The face-down detector gets a rotation component
 * instead of a coefficient, taken from this transform or from SubRotation depending on iSTranRota.
 * StartCoNanEffectEvent is separate from this flow and fires only when AddCoNanEventListener is
 * called.
 */
using UnityEngine;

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
public class MACExpressionEventController : MonoBehaviour
{
    /// <summary>
    /// Handler signature for StartCoNanEffectEvent; the args carry the EffectEventStatusType given
    /// to AddCoNanEventListener.
    /// </summary>
    public delegate void StartCoNanEffectEventHandler(object sender, StartCoNanEffectEventArgs e);
    /// <summary>
    /// Not tied to any detector; only AddCoNanEventListener raises it.
    /// </summary>
    public event StartCoNanEffectEventHandler StartCoNanEffectEvent;
    /// <summary>
    /// Raises StartCoNanEffectEvent with this component as sender and a new args object wrapping
    /// type; with no subscribers it does nothing.
    /// </summary>
    public void AddCoNanEventListener(EffectEventStatusType type)
    {
        if (StartCoNanEffectEvent != null)
            StartCoNanEffectEvent(this, new StartCoNanEffectEventArgs(type));
    }
    #region Event Hadler
    /// <summary>
    /// Each start/end pair below is raised with this.gameObject as sender and EventArgs.Empty, so
    /// handlers that cast sender must cast to GameObject, not to this component.
    /// </summary>
    public event System.EventHandler OnBrowsUpAndOpenMouthStarted;
    public event System.EventHandler OnBrowsUpAndOpenMouthEnded;
    public event System.EventHandler OnOpenMouthStarted;
    public event System.EventHandler OnOpenMouthEnded;
    public event System.EventHandler OnFaceDownStarted;
    public event System.EventHandler OnFaceDownEnded;
    public event System.EventHandler OnSneerStartStatused;
    public event System.EventHandler OnSneerEndStatused;
    public event System.EventHandler OnBrowsStartStatused;
    public event System.EventHandler OnBrowsEndStatused;
    public event System.EventHandler OnMouthDimpleStartStatused;
    public event System.EventHandler OnMouthDimpleEndStatused;
    public event System.EventHandler OnLipsPuckerStartStatused;
    public event System.EventHandler OnLipsPuckerEndStatused;
    public event System.EventHandler OnSneerAndMouthDimpleStartStatused;
    public event System.EventHandler OnSneerAndMouthDimpleEndStatused;
    public event System.EventHandler OnSneerAndOpenMouthStartStatused;
    public event System.EventHandler OnSneerAndOpenMouthEndStatused;
    #endregion
    #region MonoBehavior
    /// <summary>
    /// Components are cached here so they already exist when Start subscribes to their
    /// TriggerEvent.
    /// </summary>
    private void Awake()
    {
        GetEventComponent();
    }
    private void Start()
    {
        // Subscribing happens only in Start, so each handler is attached once per component
        // lifetime.
        SetEventTriggerEvent();
        // The set is fetched once; Update then reads m_data from this same reference every frame,
        // so it sees new values only as that object's contents change.
        if (_getMutilPeopleFaceIdBehaviour != null)
        {
            _expressionData = _getMutilPeopleFaceIdBehaviour.GetExpressionData();
        }
    }

    private void Update()
    {
        // A zero result means no tracking, and then no detector gets input for that frame.
        if (FaceunityWorker.fu_IsTracking() != 0)
        {
            // Null when the face-id component was missing in Start or returned no set.
            if (_expressionData == null)
                return;
            SetExPressionInsertData();
        }
    }
    #endregion
    #region Get Compoent && Set Event Action
    /// <summary>
    /// RequireComponent on the class makes Unity add these components alongside this one, so
    /// GetComponent here normally finds each of them; a field is only looked up while it is still
    /// null.
    /// </summary>
    private void GetEventComponent()
    {
        if (_getMutilPeopleFaceIdBehaviour == null)
            _getMutilPeopleFaceIdBehaviour = GetComponent<GetMutilPeopleFaceIdBehaviour>();
        if (_browsUpAndOpenMouthEventController == null)
            _browsUpAndOpenMouthEventController = GetComponent<BrowsUpAndOpenMouthEventController>();
        if (_mouthsEventController == null)
            _mouthsEventController = GetComponent<MouthsEventController>();
        if (_faceDownEventController == null)
            _faceDownEventController = GetComponent<FaceDownEventController>();
        if (_sneerEventController == null)
            _sneerEventController = GetComponent<SneerEventController>();
        if (_browsEventController == null)
            _browsEventController = GetComponent<BrowsEventController>();
        if(_lipsPuckerAllEventController == null)
            _lipsPuckerAllEventController = GetComponent<LipsPuckerAllEventController>();
        if(_mouthDimpleEventController == null)
            _mouthDimpleEventController = GetComponent<MouthDimpleEventController>();
        if(_sneerAndMouthDimpleEventController == null)
            _sneerAndMouthDimpleEventController = GetComponent<SneerAndMouthDimpleEventController>();
        if(_sneerAndOpenMouthEventController == null)
            _sneerAndOpenMouthEventController = GetComponent<SneerAndOpenMouthEventController>();
    }
    /// <summary>
    /// Both `!= null` and the implicit bool test use UnityEngine.Object's overloaded null check,
    /// which is also false for a destroyed component.
    /// </summary>
    private void SetEventTriggerEvent()
    {
        if(_browsUpAndOpenMouthEventController != null)
            _browsUpAndOpenMouthEventController.TriggerEvent += OnBrowsUpAndOpenMouthEvent;
        if(_mouthsEventController != null)
            _mouthsEventController.TriggerEvent += OnMouthEvent;
        if(_faceDownEventController != null)
            _faceDownEventController.TriggerEvent += OnFaceDownEvent;    
        if(_sneerEventController)
            _sneerEventController.TriggerEvent += OnSneerEvent;
        if(_browsEventController)
            _browsEventController.TriggerEvent += OnBrowsEvent;
        if(_lipsPuckerAllEventController)
            _lipsPuckerAllEventController.TriggerEvent += OnLipsPuckerAllEvent;
        if(_mouthDimpleEventController)
            _mouthDimpleEventController.TriggerEvent += OnMouthDimpleEvent;
        if(_sneerAndMouthDimpleEventController)
            _sneerAndMouthDimpleEventController.TriggerEvent += OnSneerAndMouthDimpleEvent;
        if(_sneerAndOpenMouthEventController)
            _sneerAndOpenMouthEventController.TriggerEvent += OnSneerAndOpenMouthEvent;
    }
    #endregion
    #region Set EventHandle
    /// <summary>
    /// Only Open and Close actions are forwarded; any other action is ignored. Every handler below
    /// follows the same rule.
    /// </summary>
    private void OnSneerAndOpenMouthEvent(object sender, TriggerDoubleEventArgs e)
    {
        if(e.Action == TriggerActions.Open)
        {
            OnSneerAndOpenMouthStartStatusedEvent();
        }
        else if(e.Action == TriggerActions.Close)
        {
            OnSneerAndOpenMouthEndStatusedEvent();
        }
    }
    /// <summary>
    /// The three-value args type differs from the others, but only Action is read.
    /// </summary>
    private void OnSneerAndMouthDimpleEvent(object sender, TriggerThreeEventArgs e)
    {
        if(e.Action == TriggerActions.Open)
        {
            OnSneerAndMouthDimpleStartStatusedEvent();
        }
        else if(e.Action == TriggerActions.Close)
        {
            OnSneerAndMouthDimpleEndStatusedEvent();
        }
    }
    /// <summary>
    /// The empty else marks any action other than Open or Close as deliberately dropped.
    /// </summary>
    private void OnLipsPuckerAllEvent(object sender, TriggerDoubleEventArgs e)
    {
        if(e.Action == TriggerActions.Open)
        {
            OnLipsPuckerStartStatusedEvent();
        }
        else if(e.Action == TriggerActions.Close)
        {
            OnLipsPuckerEndStatusedEvent();
        }
        else
        {}
    }
    private void OnSneerEvent(object sender, TriggerEventArgs e)
    {
        if(e.Action == TriggerActions.Open)
        {
            OnSneerStartStatusedEvent();
        }
        else if(e.Action == TriggerActions.Close)
        {
            OnSneerEndStatusedEvent();
        }
        else
        {}
    }
    private void OnBrowsEvent(object sender, TriggerDoubleEventArgs e)
    {
        if(e.Action == TriggerActions.Open)
        {
            OnBrowsStartStatusedEvent();
        }
        else if(e.Action == TriggerActions.Close)
        {
            OnBrowsEndStatusedEvent();
        }
        else
        {}
    }
    private void OnMouthDimpleEvent(object sender, TriggerDoubleEventArgs e)
    {
        if (e.Action == TriggerActions.Open)
        {
            OnMouthDimpleStartStatusedEvent();
        }
        else if (e.Action == TriggerActions.Close)
        {
            OnMouthDimpleEndStatusedEvent();
        }
        else
        {}
    }
    /// <summary>
    /// Face-down uses the single-value args type, matching the one rotation value it is fed.
    /// </summary>
    private void OnFaceDownEvent(object sender, TriggerEventArgs e)
    {
        if (e.Action == TriggerActions.Open)
        {
            OnFaceDownStartedEvent();
        }
        else if (e.Action == TriggerActions.Close)
        {
            OnFaceDownEndedEvent();
        }
    }
    private void OnMouthEvent(object sender, TriggerEventArgs e)
    {
        if (e.Action == TriggerActions.Open)
        {
            OnOpenMouthStartedEvent();
        }
        else if (e.Action == TriggerActions.Close)
        {
            OnOpenMouthEndedEvent();
        }
    }
    private void OnBrowsUpAndOpenMouthEvent(object sender, TriggerThreeEventArgs e)
    {
        if (e.Action == TriggerActions.Open)
        {
            OnBrowsUpAndOpenMouthStartedEvent();
        }
        else if (e.Action == TriggerActions.Close)
        {
            OnBrowsUpAndOpenMouthEndedEvent();
        }
    }
    #endregion
    #region Set Insert Data
    /// <summary>
    /// Each detector gets a fixed subset of coefficients chosen by FaceUnityCoefficient index into
    /// m_data; the same coefficient can go to several detectors, for example FCC_mouth_func_open
    /// reaches the brows-up-and-open-mouth, sneer-and-open-mouth and mouth detectors, and
    /// FCC_noseSneer reaches three sneer-related ones.
    /// </summary>
    private void SetExPressionInsertData()
    {
        if(_expressionData == null)
            return;
        // Argument order matters: inner brow up, outer brow up, then mouth open.
        if(_browsUpAndOpenMouthEventController)
            _browsUpAndOpenMouthEventController.InsertData(
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowInnerUp], 
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowOuterUp],
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_func_open]
            );
        // Same two brow values as above, without the mouth value.
        if(_browsEventController)
            _browsEventController.InsertData(
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowInnerUp], 
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_eyeBrowOuterUp]
            );
        // Funnel first, then pucker.
        if(_lipsPuckerAllEventController)
            _lipsPuckerAllEventController.InsertData(
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_funnel],
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_pucker]
            );
        // Left dimple first, then right.
        if(_mouthDimpleEventController)
            _mouthDimpleEventController.InsertData(
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleLeft],
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleRight]
            );
        // Sneer first, then left and right dimple.
        if(_sneerAndMouthDimpleEventController)
            _sneerAndMouthDimpleEventController.InsertData(
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_noseSneer],
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleLeft],
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouthDimpleRight]
            );
        // Sneer first, then mouth open.
        if(_sneerAndOpenMouthEventController)
        {
            _sneerAndOpenMouthEventController.InsertData(
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_noseSneer],
                _expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_func_open]
            );
        }
        // The only mouth-open input to this detector; it takes a single value.
        if(_mouthsEventController)
            _mouthsEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_mouth_func_open]);
        
        // localRotation is a Quaternion, so z is its quaternion component, not an angle; a pure
        // 30° turn about z gives z = sin(15°) ≈ 0.259, and a 180° turn gives 1.
        if (!iSTranRota)
        {
            // With iSTranRota false, this component's own transform is the rotation source.
            if (_faceDownEventController)
                _faceDownEventController.InsertData(transform.localRotation.z);
        }
        else
        {
            // SubRotation must be assigned whenever iSTranRota is true; its x, y and z quaternion
            // components are logged every frame this branch runs.
            Debug.Log("SubRotation.transform.localRotation.x:" + SubRotation.transform.localRotation.x);
            Debug.Log("SubRotation.transform.localRotation.y:" + SubRotation.transform.localRotation.y);
            Debug.Log("SubRotation.transform.localRotation.z:" + SubRotation.transform.localRotation.z);
            // Same z-component input as above, but from SubRotation's local rotation.
            if (_faceDownEventController)
                _faceDownEventController.InsertData(SubRotation.transform.localRotation.z);
        }
        // Fed last, after face-down; each detector only gets its own values, so this order does
        // not change any detector's input.
        if(_sneerEventController)
            _sneerEventController.InsertData(_expressionData.m_data[(int)FaceUnityCoefficient.FCC_noseSneer]);
    }
    #endregion
    #region Back Event
    /// <summary>
    /// Each helper below checks for subscribers first, so raising with no listeners is a no-op.
    /// </summary>
    private void OnBrowsUpAndOpenMouthStartedEvent()
    {
        if (OnBrowsUpAndOpenMouthStarted != null)
        {
            // Sender is the GameObject, matching every other start/end event.
            OnBrowsUpAndOpenMouthStarted(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnBrowsUpAndOpenMouthEndedEvent()
    {
        if (OnBrowsUpAndOpenMouthEnded != null)
        {
            OnBrowsUpAndOpenMouthEnded(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnOpenMouthStartedEvent()
    {
        if (OnOpenMouthStarted != null)
        {
            OnOpenMouthStarted(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnOpenMouthEndedEvent()
    {
        if (OnOpenMouthEnded != null)
        {
            OnOpenMouthEnded(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnFaceDownStartedEvent()
    {
        if (OnFaceDownStarted != null)
        {
            OnFaceDownStarted(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnFaceDownEndedEvent()
    {
        if (OnFaceDownEnded != null)
        {
            OnFaceDownEnded(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnSneerStartStatusedEvent()
    {
        if(OnSneerStartStatused != null)
        {
            OnSneerStartStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnSneerEndStatusedEvent()
    {
        if(OnSneerEndStatused != null)
        {
            OnSneerEndStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnBrowsStartStatusedEvent()
    {
        if(OnBrowsStartStatused != null)
        {
            OnBrowsStartStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnBrowsEndStatusedEvent()
    {
        if(OnBrowsEndStatused != null)
        {
            OnBrowsEndStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnMouthDimpleStartStatusedEvent()
    {
        if(OnMouthDimpleStartStatused != null)
        {
            OnMouthDimpleStartStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnMouthDimpleEndStatusedEvent()
    {
        if(OnMouthDimpleEndStatused != null)
        {
            OnMouthDimpleEndStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnLipsPuckerStartStatusedEvent()
    {
        if(OnLipsPuckerStartStatused != null)
        {
            OnLipsPuckerStartStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnLipsPuckerEndStatusedEvent()
    {
        if(OnLipsPuckerEndStatused != null)
        {
            OnLipsPuckerEndStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnSneerAndMouthDimpleStartStatusedEvent()
    {
        if(OnSneerAndMouthDimpleStartStatused != null)
        {
            OnSneerAndMouthDimpleStartStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnSneerAndMouthDimpleEndStatusedEvent()
    {
        if(OnSneerAndMouthDimpleEndStatused != null)
        {
            OnSneerAndMouthDimpleEndStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnSneerAndOpenMouthStartStatusedEvent()
    {
        if(OnSneerAndOpenMouthStartStatused != null)
        {
            OnSneerAndOpenMouthStartStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    private void OnSneerAndOpenMouthEndStatusedEvent()
    {
        if(OnSneerAndOpenMouthEndStatused != null)
        {
            OnSneerAndOpenMouthEndStatused(this.gameObject, System.EventArgs.Empty);
        }
    }
    
    #endregion

    #region Private Members
    /// <summary>
    /// Provides the coefficient set read in Start; not used after that.
    /// </summary>
    private GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;
    private BrowsUpAndOpenMouthEventController _browsUpAndOpenMouthEventController;
    private MouthsEventController _mouthsEventController;
    private FaceDownEventController _faceDownEventController;
    private BrowsEventController _browsEventController;
    private SneerEventController _sneerEventController;
    private LipsPuckerAllEventController _lipsPuckerAllEventController;
    private MouthDimpleEventController _mouthDimpleEventController;
    private SneerAndMouthDimpleEventController _sneerAndMouthDimpleEventController;
    private SneerAndOpenMouthEventController _sneerAndOpenMouthEventController;
    /// <summary>
    /// Shared by Update and SetExPressionInsertData; stays null if Start could not obtain it, and
    /// then no data is ever fed.
    /// </summary>
    private CFaceUnityCoefficientSet _expressionData;
    #endregion
    /// <summary>
    /// Selects the face-down rotation source: false uses this transform, true uses SubRotation.
    /// </summary>
    public bool iSTranRota;
    /// <summary>
    /// Only read when iSTranRota is true.
    /// </summary>
    public GameObject SubRotation;
}

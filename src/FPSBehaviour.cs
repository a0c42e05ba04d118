using UnityEngine;

public class FPSBehaviour : MonoBehaviour
{
    private float _lastInterval; // Last interval end time
    private int _frames = 0; // Frames over current interval
    private float _fps; // Current FPS
    public float LimitPFS = 5f;
    public float UpdateInterval = 0.5f;
    private bool _isCheck = false;

    // Use this for initialization
    void Start()
    {
        _lastInterval = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        // Once set, _isCheck is never cleared, so frame counting stops for good after the first
        // reading below LimitPFS.
        if (_isCheck) return;
        ++_frames;
        if (Time.realtimeSinceStartup > _lastInterval + UpdateInterval)
        {
            // Averages over the elapsed real time, e.g. 30 frames in 0.5 s gives 60 fps.
            _fps = _frames / (Time.realtimeSinceStartup - _lastInterval);
            _frames = 0;
            _lastInterval = Time.realtimeSinceStartup;
        }

        if (_frames == 0 && _fps < LimitPFS)
        {
            _isCheck = true;
        }
    }
}

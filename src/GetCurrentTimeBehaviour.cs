/*
 * Checks the local clock every frame and raises GetDayOfNightEvent when the hour crosses between
 * day and night. Day means an hour from MinValue to MaxValue inclusive, which is 8 to 18 by
 * default. In Start the component subscribes its own handler, which shows ObjSet[0] for day or
 * ObjSet[1] for night and logs a message. _lastTriggerStatus stores the state that last fired, so
 * the event is raised only when the state changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetDayOfNightEventArgs
{
    public DayOfNight Arg;

    public GetDayOfNightEventArgs(DayOfNight arg)
    {
        Arg = arg;
    }
}

public class GetCurrentTimeBehaviour : MonoBehaviour
{
    public DayOfNight DayOfNight;

    private DateTime curTime;

    public TriggerStatus CurrentTriggerStatus;

    private TriggerStatus _lastTriggerStatus;

    public int MinValue = 8;

    public int MaxValue = 18;

    public delegate void GetDayOfNightEventHandler(object sender, GetDayOfNightEventArgs e);

    public event GetDayOfNightEventHandler GetDayOfNightEvent;

    public List<GameObject> ObjSet=new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        GetDayOfNightEvent += new GetDayOfNightEventHandler(OnGetDayOfNightEvent);
    }

    // Update is called once per frame
    void Update()
    {
        InsertData();
    }

    void OnGetDayOfNightEvent(object sender, GetDayOfNightEventArgs e)
    {
        if (e.Arg == DayOfNight.Night)
        {
            SetActiveObj(1);
            Debug.Log("现在是晚上");
        }
        else
        {
            SetActiveObj(0);
            Debug.Log("现在是白天");
        }
    }

    void InsertData()
    {
        curTime = DateTime.Now;

        // With the defaults, 18:59 has Hour 18 and counts as day, while 19:00 and 07:59 both count
        // as night.
        if (curTime.Hour >= MinValue && curTime.Hour<=MaxValue)
        {
            CurrentTriggerStatus = TriggerStatus.End;
            // Day fires only when the last fired state is Start (night); updating
            // _lastTriggerStatus first keeps later frames of the same period from firing again.
            if (_lastTriggerStatus == TriggerStatus.Start)
            {
                 _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(DayOfNight.Day);
            }
        }
        else
        {
            CurrentTriggerStatus = TriggerStatus.Start;
            // The mirror case: Night fires only when the last fired state is End (day).
            if (_lastTriggerStatus == TriggerStatus.End)
            {
                _lastTriggerStatus = CurrentTriggerStatus;
                AddEventListener(DayOfNight.Night);
            }
        }

    }

    /// <summary>
    /// Activates ObjSet[index] and deactivates all the others; an out-of-range index leaves every
    /// entry inactive.
    /// </summary>
    void SetActiveObj(int index)
    {
        if (ObjSet.Count <= 0) return;

        for (int i = 0; i < ObjSet.Count; i++)
        {
            if (i == index)
            {
                ObjSet[index].SetActive(true);
            }
            else
            {
                ObjSet[i].SetActive(false);
            }
        }
    }

    public void AddEventListener(DayOfNight arg)
    {
        // The event is raised only when at least one handler is subscribed.
        if (GetDayOfNightEvent != null)
        {
            GetDayOfNightEvent(this, new GetDayOfNightEventArgs(arg));
        }
    }
}

/*
 * Gives static entry points that run coroutines and Invoke timers on one shared BrivenexCoroutine
 * instance, so code without its own MonoBehaviour can schedule work; the first call finds or
 * creates that instance through the singleton base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrivenexCoroutine : SingletonMonoBehaviour<BrivenexCoroutine>
{
    protected override void Awake()
    {
        base.Awake();
    }

    public static Coroutine StartIE(IEnumerator routine)
    {
       return Instance.StartCoroutine(routine);
    }

    /// <summary>
    /// Stopping by enumerator only matches a routine started with that same object, so keep the one
    /// passed to StartIE.
    /// </summary>
    public static void StopIE(IEnumerator routine)
    {
        Instance.StopCoroutine(routine);
    }

    public static void StaticCancelInvoke()
    {
        Instance.CancelInvoke();
    }

    public static void StaticCancelInvoke(string methodName)
    {
        Instance.CancelInvoke(methodName);
    }

    /// <summary>
    /// The method name is looked up on BrivenexCoroutine, not on the caller.
    /// </summary>
    public static void StaticInvoke(string methodName, float time)
    {
        Instance.Invoke(methodName, time);
    }

    public static void StaticInvokeRepeating(string methodName, float time, float repeatRate)
    {
        Instance.InvokeRepeating(methodName, time, repeatRate);
    }
}

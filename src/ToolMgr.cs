using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 工具方法
/// </summary>
public class ToolMgr : MonoBehaviour
{
    public static ToolMgr Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Waits the given seconds of scaled time, then runs the action. Callers start it on themselves,
    /// so their StopAllCoroutines also cancels the action.
    /// </summary>
    public IEnumerator RunActionIESecond(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action?.Invoke();
    }
}

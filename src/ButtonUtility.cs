/*
 * Throttles button presses with one static flag: a press runs its callback at once, then a
 * coroutine keeps further presses blocked until the given seconds have passed.
 */
using System;
using System.Collections;
using UnityEngine;

public class ButtonUtility : MonoBehaviour
{
    public static bool flag = true;
    public static float wait = 0;

    public static IEnumerator ButtonWaitCoroutine(float _time, Action _callback)
    {
        flag = false;
        // wait and flag are static, so one cooldown is shared by every caller.
        while (wait < _time)
        {
            wait += Time.deltaTime;
            yield return null;
        }
        wait = 0;
        flag = true;
    }

    public static void CheckButtonWait(float _time, Action _callback)
    {
        if (!flag)
        {
            return;
        }

        if (_callback != null)
        {
            _callback();
        }

        GlobalCoroutine.Go(ButtonWaitCoroutine(_time, _callback));
    }
}

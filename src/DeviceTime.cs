using System;
using UnityEngine;

/**
 *  @brief  서버 타임 / 로컬 타임 구분.
 *  레이드와 같은 시간에 영향을 주는 컨텐츠는 서버 타임을 사용할 것.
 */
public class DeviceTime : GameTime
{
    /// <summary>
    /// Returns the device clock, which the user can change.
    /// </summary>
    public DeviceTime()
    {
    }

    public override System.DateTime GetNow()
    {
        return DateTime.Now;
    }
}

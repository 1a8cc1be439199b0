// Stands in for the small plugins: SmartBeat (crash reports), GrowthPush (push), Agasper's LocalNotification, the
// Kogarasi WebView callback, Unity Standard Assets' Blur, DOTween's Tween and the UI particle renderer. Nothing is sent
// or drawn; the local notifications asked for are logged, not shown.
using System;
using UnityEngine;

namespace SmartBeat
{
    public static class SmartBeat
    {
        public static void setUserId(string userId) { }
    }

    public class SmartBeatBehaviour : MonoBehaviour
    {
        /// <summary>Would store the current transit as extra data of the next report.</summary>
        public void SetExtraDataTransitId() { }
    }
}

public class GrowthPush
{
    public enum Environment { Unknown, Development }
}

namespace Agasper
{
    public static class LocalNotification
    {
        /// <summary>Each notification's id → the minute it is scheduled for, as last logged.</summary>
        static readonly System.Collections.Generic.Dictionary<int, string> scheduled = new System.Collections.Generic.Dictionary<int, string>();

        /// <summary>Logs the notification when it is new or moved to another minute.</summary>
        public static void SendNotification(int id, TimeSpan delay, string title, string message, Color32 bgColor,
            bool sound, bool vibrate, bool lights, string bigIcon)
        {
            var at = DateTime.Now.Add(delay).ToString("yyyy-MM-dd HH:mm");
            if (scheduled.TryGetValue(id, out var last) && last == at) return;
            scheduled[id] = at;
            Debug.Log($"[notification] {id} at {at}: {title}");
        }

        public static void CancelNotification(int id) => scheduled.Remove(id);

        /// <summary>The game clears and schedules again on every change; the log keeps what it last said.</summary>
        public static void ClearNotifications() { }
    }
}

namespace Kogarasi.WebView
{
    /// <summary>The callbacks a web view makes; the game's WebView calls them on the implementing class directly.</summary>
    public interface IWebViewCallback
    {
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
        public Shader blurShader;
        public int iterations;
        public float blurSpread;
    }
}

namespace DG.Tweening
{
    public class Tween
    {
    }
}

/// <summary>The UI particle renderer that TextureToParticles keeps a reference to.</summary>
public class UIParticleRenderer : MonoBehaviour
{
}

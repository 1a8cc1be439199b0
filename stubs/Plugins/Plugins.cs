// Stands in for the small plugins: SmartBeat (crash reports), GrowthPush (push), Agasper's LocalNotification, the
// Kogarasi WebView callback, Unity Standard Assets' Blur, DOTween's Tween and the UI particle renderer. Nothing is sent, scheduled or drawn.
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
        public static void SendNotification(int id, TimeSpan delay, string title, string message, Color32 bgColor,
            bool sound, bool vibrate, bool lights, string bigIcon) { }
        public static void CancelNotification(int id) { }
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

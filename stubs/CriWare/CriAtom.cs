// Stands in for CRIWARE ADX2 (CriAtom, CriAtomSource, CriAtomEx, CriAtomExAcb, CriAtomExPlayer): no sound is made;
// a source keeps what it was told (a cue playing or stopped, its volume).
using UnityEngine;

public class CriAtom : MonoBehaviour
{
    public string assetsPath;

    /// <summary>Would load the ACF and cue sheets from assetsPath; no sound data is read here.</summary>
    public void Setup() { }

    public void PublicCallShutdown() { }

    /// <summary>The stand-in reads no ACB file, so no cue sheet is loaded.</summary>
    public static CriAtomExAcb GetAcb(string cueSheetName)
    {
        return null;
    }
}

public static class CriAtomEx
{
    public struct CueInfo
    {
        public string name;
    }
}

public class CriAtomExAcb
{
    public CriAtomEx.CueInfo[] GetCueInfoList()
    {
        return new CriAtomEx.CueInfo[0];
    }
}

/// <summary>Plays no sound: a started cue stays Playing until Stop; its time runs with the game's frames.</summary>
public class CriAtomExPlayer
{
    public enum Status { Stop, Prep, Playing, PlayEnd, Error }

    Status status = Status.Stop;
    long startTime;
    float startedAt;

    public Status GetStatus() { return status; }

    public void SetStartTime(long startTimeMs) { startTime = startTimeMs; }

    /// <summary>Playback time in milliseconds.</summary>
    public long GetTime()
    {
        return status == Status.Playing ? startTime + (long)((Time.realtimeSinceStartup - startedAt) * 1000f) : 0;
    }

    public void Start()
    {
        status = Status.Playing;
        startedAt = Time.realtimeSinceStartup;
    }

    public void Stop() { status = Status.Stop; }

    public void AttachFader() { }
    public void DetachFader() { }
    public void SetFadeInTime(int ms) { }
    public void SetFadeOutTime(int ms) { }
}

public class CriAtomSource : MonoBehaviour
{
    public enum Status { Stop, Prep, Playing, PlayEnd, Error }

    public string cueSheet;
    public string cueName;
    public float volume = 1f;
    public bool use3dPositioning;
    public CriAtomExPlayer player { get; } = new CriAtomExPlayer();
    public Status status { get { return (Status)player.GetStatus(); } }

    public void Play() { player.Start(); }
    public void Stop() { player.Stop(); }
}

// Stands in for CRIWARE Sofdec2's CriManaPlayer: no movie is decoded or drawn. The status goes with the frames from
// Dechead through Prep to Ready (Prepare) or Playing (Play); a movie without loop ends (PlayEnd) the frame after it starts.
using UnityEngine;

public class CriManaPlayer : MonoBehaviour
{
    public enum Status { Stop, Dechead, WaitPrep, Prep, Ready, Playing, PlayEnd, Error }

    /// <summary>The movie header: the stand-in reads no movie file, so the size is 0 by 0.</summary>
    public class MovieInfo
    {
        public uint disp_width;
        public uint disp_height;
    }

    public string moviePath;
    public bool playOnStart;
    public bool loop;
    public bool additiveMode;
    public float speed = 1f;
    public Material movieMaterial;
    public MovieInfo movieInfo { get; private set; }
    public Status status { get; private set; }
    public uint width { get { return movieInfo == null ? 0 : movieInfo.disp_width; } }
    public uint height { get { return movieInfo == null ? 0 : movieInfo.disp_height; } }

    bool playRequested;
    bool paused;

    public static Shader DefaultShaderDispatchFunction(bool alphaMode, bool additiveMode)
    {
        return Shader.Find(additiveMode ? "CriMana/Additive" : alphaMode ? "CriMana/Alpha" : "CriMana/Default");
    }

    public Status GetStatus() { return status; }

    public void Prepare()
    {
        if (status != Status.Stop && status != Status.PlayEnd) return;
        status = Status.Dechead;
        playRequested = false;
    }

    public void Play()
    {
        if (status == Status.Ready) { status = Status.Playing; return; }
        Prepare();
        playRequested = true;
    }

    public void Stop() { status = Status.Stop; }

    public void Pause(bool sw) { paused = sw; }

    void Start()
    {
        if (playOnStart) Play();
    }

    void Update()
    {
        switch (status)
        {
            case Status.Dechead: movieInfo = new MovieInfo(); status = Status.Prep; break;
            case Status.Prep: status = playRequested ? Status.Playing : Status.Ready; break;
            case Status.Playing: if (!paused && !loop) status = Status.PlayEnd; break;
        }
    }
}

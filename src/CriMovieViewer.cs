/*
 * Shows a CRI movie on a quad mesh built on this object. Awake adds the mesh filter, renderer and
 * CriManaPlayer; callers set a path and call PlayMovie, which only prepares. Update drives the
 * rest by polling the player status each frame: it starts playback once ready, hides the quad
 * until the material has its first texture, then scales the quad to the movie size and applies the
 * pause flag.
 */
using UnityEngine;

public class CriMovieViewer : MonoBehaviour
{

    /// <summary>
    /// Read in Awake to pick the movie shader, so they must be set before Awake runs.
    /// </summary>
    public bool matAlpha;
    public bool matAddtive;
    private CriManaPlayer player;
    private MeshFilter	mf;
    private MeshRenderer	mr;
    private Vector3	MovieScale = Vector3.one;	// 動画サイズ調整
    private GameObject _cacheObj;
    private Transform _cacheTrans;
    public GameObject cacheObj { get { if ( ! _cacheObj) _cacheObj = this.gameObject;  return _cacheObj; } }
    public Transform  cacheTrans { get { if ( ! _cacheTrans) _cacheTrans = this.transform; return _cacheTrans; } }
    /// <summary>
    /// Assigned to the material's render queue on every playing frame.
    /// </summary>
    public int startingRenderQueue = 3000;
    /// <summary>
    /// Multiplies the movie's display size: a 1280 by 720 movie with 0.5 and 0.5 becomes a quad of
    /// 640 by 360 units.
    /// </summary>
    public Vector2 movieScale = Vector2.one; // 動画サイズ調整範囲0~1.0f

    bool isPause = false; // 再生中に一時停止状態にするためのフラグ
    bool isfirst = false;

    public void SetMoviePath(string moviePath){
        player.moviePath = moviePath;
    }
    
    public bool PlayMovie(){
        if(string.IsNullOrEmpty(player.moviePath))
        {
            return false;
        }   
        // Only prepares the movie; Update starts it once the player reports Ready.
        player.Prepare();
        return true;
    }

    public bool IsPlay(){
        return player.GetStatus() == CriManaPlayer.Status.Playing;
    }
    
    public void PlayPause(bool pause){
        // Only records the flag; Update applies it to the player while the status is Playing.
        if (isPause != pause)
        {
            isPause = pause;
        }
    }

    public bool IsPause(){
        return isPause;
    }
    
    public void PlayStop(){
        if(player.GetStatus() != CriManaPlayer.Status.Stop){
            player.Stop();
        }
    }

    public bool IsPlayEnd(){
        return player.GetStatus() == CriManaPlayer.Status.PlayEnd;
    }
    
    void Awake()
    {
        mf = cacheObj.AddComponent<MeshFilter>();
        mr = cacheObj.AddComponent<MeshRenderer>();
        player = cacheObj.AddComponent<CriManaPlayer>();
        player.moviePath = string.Empty;
        player.movieMaterial = new Material(CriManaPlayer.DefaultShaderDispatchFunction(matAlpha, matAddtive));
    }

    void Start()
    {
        Mesh m = new Mesh();
        mf.sharedMesh = m;
        // A unit quad centred on the origin; its size comes from localScale, which Update sets.
        m.vertices = new Vector3[]
        {
            new Vector2 (0.5f, 0.5f),
            new Vector2 (0.5f, -0.5f),
            new Vector2 (-0.5f, 0.5f),
            new Vector2 (-0.5f, -0.5f)
        };

        m.uv = new Vector2[]
        {
            Vector2.zero,
            Vector2.up,
            Vector2.right,
            Vector2.one
        };

        Color col = Color.white;

        m.colors = new Color[]
        {
            col, col, col, col
        };

        // Two triangles over the four corners, given as vertex indices.
        m.triangles = new int[]{ 2, 0, 3, 1, 3, 0 };

        player.additiveMode = false;

        mr.sharedMaterial = player.movieMaterial;
    }

    public void SetParent(Transform parent, float depth){
        cacheTrans.parent = parent;
        // Places the quad depth units along the parent's forward axis; the unit scale set here is
        // replaced by the movie size once playing.
        cacheTrans.localPosition = Vector3.forward * depth;
        cacheTrans.localRotation = Quaternion.identity;
        cacheTrans.localScale = Vector3.one;
    }
    
    void Update()
    {
        CriManaPlayer.Status status = player.GetStatus();

        if (status == CriManaPlayer.Status.Playing)
        {
            // Right after Play, until the material has a Texture_y texture, the player is kept
            // unpaused and the quad hidden, so a pause flag set earlier cannot hold back the first
            // frame.
            if (isfirst && player.movieMaterial.GetTexture("Texture_y") == null){
                player.Pause(false);
                mr.enabled = false;
                return;
            }
            else
            {
                isfirst = false;
            }

            player.Pause(isPause);

            /// Scale
            CriManaPlayer.MovieInfo info = player.movieInfo;
            MovieScale = new Vector3(info.disp_width * movieScale.x, info.disp_height * movieScale.y, 1f);
            mr.sharedMaterial = player.movieMaterial;
            mr.sharedMaterial.renderQueue = startingRenderQueue;
            // Playback speed follows Time.timeScale on each playing frame.
            player.speed = Time.timeScale;

            cacheTrans.localScale = MovieScale;
            // The quad is hidden while paused.
            mr.enabled = !isPause;
        }
        else if (status == CriManaPlayer.Status.Stop)
        {
            /// 何もしない
        }
        else if (status == CriManaPlayer.Status.Ready)
        {
            player.Play();
            // Marks the start so the following Playing frames wait for the first texture.
            isfirst = true;
        }
        else if (status == CriManaPlayer.Status.Dechead ||
                    status == CriManaPlayer.Status.WaitPrep ||
                    status == CriManaPlayer.Status.Prep ||
                    status == CriManaPlayer.Status.PlayEnd ||
                    status == CriManaPlayer.Status.Error)
        {
            /// 描画しない
            mr.enabled = false;
        }
    }
}

/*
 * Moves a view by scaling and positioning a root transform. Update eases a zoom scale and a follow
 * point toward their targets, or tracks them from assigned transforms. It adds any decaying shake,
 * clamps the point to an area that shrinks as zoom grows, and writes the inverse scale and negated
 * point to the root. Initialize must run first, because it sets the field size, the zoom limit and
 * the vertical offsets that Update reads. Update does nothing until SetRoot supplies a root. The
 * setters only store start and target values and set timers to 1, which Update counts down to 0.
 */
using UnityEngine;
using GameBattle;


public class BattleScreenManager : RoutineManagerBase
{
    // ズーム時間
    private const float cZoomTime = 0.5f;
    /// <summary>
    /// Timers fall by deltaTime times this value, so a timer at 1 reaches 0 after 0.5 seconds.
    /// </summary>
    private const float cZoomTimeInv = 1f/cZoomTime;

    // フォロー時間
    private const float cFollowTime = 0.5f;
    private const float cFollowTimeInv = 1f/cFollowTime;

    // マップ高さ
    private const float cMapHeight = 1050f;
    // フィールド横幅
    private const float cFieldWidth = 750f;
    // フィールド縦幅
    private const float cFieldHeight = 1138f;


    // 親
    private Transform       root            = null;
    // ズーム親
    private Transform       zoomRoot        = null;

    // ズーム時間
    private float           zoomTime        = 0.0f;
    // ズームターゲット時間
    private float           zoomTargetTime  = 0.0f;

    // 揺れ時間
    private float           shakeTime       = 0.0f;

    // フォロー親
    private Transform       followRoot      = null;

    // フォロー時間
    private float           followTime      = 0.0f;

    // スクリーンフィールド
    private Vector2           field           = Vector2.zero;

    // 行先範囲
    private float AreaWH;

    // オフセット
    private float offset = 0f;

    /// <summary>
    /// Together with rootY, this feeds the vertical clamp offset computed in Update whenever the
    /// zoom changes.
    /// </summary>
    private float subOffset;
    private float rootY;


    // 最遠
    private float zoomFarMax;

    // 倍率
    private float zoomScale = 1.0f;
    // 倍率反転
    private float zoomScaleInv = 1.0f;

    // ベース倍率
    private float zoomLastScale     = 1.0f;
    /// <summary>
    /// zoomBase is the rest scale that Update eases back to while zoomTime runs. zoomTarget is used
    /// only while zoomTargetTime is above 0.
    /// </summary>
    private float zoomBase          = 1.0f;
    private float zoomTarget        = 1.0f;

    // シェイクスカラー
    private Vector2         shakeScalar         = new Vector2(0.0f,0.0f);
    private Vector2         shakeSpeed          = new Vector2(1.0f,1.0f);
    /// <summary>
    /// Reciprocal of the shake duration in seconds, so the shake timer runs from 1 to 0 over that
    /// duration.
    /// </summary>
    private float           shakeTimeInverse    = 1.0f;

    // フォローポイント
    private Vector2         followPoint         = Vector2.zero;
    private Vector2         followTo            = Vector2.zero;
    private Vector2         followLastPoint     = Vector2.zero;
    /// <summary>
    /// Rest position that ZoomReset eases back to; it is zero except after BossZoomSetting with a
    /// nonzero mount.
    /// </summary>
    private Vector2         followBase          = Vector2.zero;

    // 更新フラグ
    private bool            update              = true;


    /// <summary>
    /// Each ratio is the larger of the device aspect and the virtual aspect. A screen taller than
    /// the virtual one gives a positive lengthOver, the half of the extra height, and otherwise it
    /// is 0.
    /// </summary>
    public void Initialize()
    {
        // 縦横比
        float ratioV = Mathf.Max((float)Screen.height / (float)Screen.width, SystemConfig.virtualScreenHeight / SystemConfig.virtualScreenWidth);
        float lengthOver = (SystemConfig.virtualScreenWidth * ratioV - SystemConfig.virtualScreenHeight) * 0.5f;

        float ratioH = Mathf.Max((float)Screen.width / (float)Screen.height, SystemConfig.virtualScreenWidth / SystemConfig.virtualScreenHeight);

        // 縦横幅
        float width     = SystemConfig.virtualScreenHeight * ratioH;
        float height    = cFieldHeight + lengthOver;

        // 行先範囲セット
        AreaWH = 656.25f;
        // 最遠セット
        zoomFarMax = 1312.5f / height;

        // rootY centres the map height in the virtual height. subOffset also adds lengthOver so
        // that taller screens shift the clamp range.
        rootY = (SystemConfig.virtualScreenHeight - cMapHeight) * 0.5f;
        subOffset = (cMapHeight - height) * 0.5f + lengthOver;

        // スクリーンサイズセット
        field.x = width * 0.5f;
        // field holds half the visible width and height. Update multiplies it by zoomScale to
        // shrink the area the point may move in.
        field.y = height * 0.5f;

        // オフセット初期化
        offset = 0.0f;

        // ズーム系リセット
        zoomScale = 1.0f;
        zoomScaleInv = 1.0f;
        zoomLastScale = 1.0f;
        zoomTime = 0.0f;
        zoomTargetTime = 0.0f;
        zoomBase = 1.0f;
        zoomTarget = 1.0f;

        // シェイク系リセット
        shakeScalar = new Vector2(0.0f,0.0f);
        shakeSpeed = new Vector2(1.0f,1.0f);
        shakeTime = 0.0f;
        shakeTimeInverse = 1.0f;

        // フォーカス系リセット
        followRoot = null;
        followPoint = Vector2.zero;
        followTo = Vector2.zero;
        followLastPoint = Vector2.zero;
        followBase = Vector2.zero;
        followTime = 0.0f;

        // 更新フラグ
        update = true;
    }

    public void SetRoot( Transform root )
    {
        this.root = root;
    }

    /// <summary>
    /// The timer settings make Update ease from the current scale back to zoomBase, and from the
    /// current point to followBase, over 0.5 seconds each, with both tracked transforms dropped.
    /// </summary>
    public void ZoomReset()
    {
        // 自動追跡物リセット
        zoomRoot = null;

        // ズーム系リセット
        zoomLastScale = zoomScale;
        zoomTime = 1.0f;
        zoomTargetTime = 0.0f;
        zoomTarget = 1.0f;

        // フォーカス系リセット
        followRoot = null;
        followLastPoint = followPoint;
        followTo = followBase;
        followTime = 1.0f;
    }

    /// <summary>
    /// The sign of mountX selects the side. For example, with zoomFarMax 1.5 the rest point sits a
    /// quarter of the virtual width left or right, with zoom at its farthest.
    /// </summary>
    public void BossZoomSetting( float mountX )
    {
        // ベース値セット
        zoomBase = zoomFarMax;

        // マウント位置別処理
        if ( mountX == 0.0f ) {
            followBase = Vector2.zero;
        }
        else
        if ( mountX < 0.0f ) {
            followBase = Vector2.left * ( (zoomFarMax - 1.0f) * SystemConfig.virtualScreenWidth * 0.5f );
        }
        else {
            followBase = Vector2.right * ( (zoomFarMax - 1.0f) * SystemConfig.virtualScreenWidth * 0.5f );
        }

        // リセット
        ZoomReset();
    }

    public void NormalZoomSetting()
    {
        // ベース値セット
        zoomBase = 1.0f;

        // フォーカスベースセット
        followBase = Vector2.zero;

        // リセット
        ZoomReset();
    }

    /// <summary>
    /// Clearing zoomTime means that once the target ease ends, the scale stays at the target
    /// instead of easing back to zoomBase.
    /// </summary>
    public void SetZoom( float scale )
    {
        // 前回のズーム倍率セット
        zoomLastScale = zoomScale;

        // ターゲットズームセット
        zoomTarget = scale;
        zoomTargetTime = 1.0f;
        zoomTime = 0.0f;
    }

    /// <summary>
    /// Eases from the current point to followTo over 0.5 seconds. The clamp in Update can still
    /// limit the result.
    /// </summary>
    public void SetFollowTo( Vector2 followTo )
    {
        // 前回のフォローポイントセット
        followLastPoint = followPoint;

        // フォロー先セット
        this.followTo = followTo;
        this.followTime = 1.0f;
    }

    /// <summary>
    /// Tracked transforms take priority in Update. If either argument is null, the matching timer
    /// set here makes Update ease toward zoomBase or followTo instead.
    /// </summary>
    public void SetTargetFollowRoot( Transform followRoot, Transform zoomRoot )
    {
        this.followRoot = followRoot;
        this.zoomRoot = zoomRoot;

        // 前回のズーム倍率、フォローポイントセット
        zoomLastScale = zoomScale;
        zoomTime = 1.0f;
        zoomTargetTime = 0.0f;
        followTime = 1.0f;
    }

    public void SetScreenShake( Vector2 shakeScalar, Vector2 shakeSpeed, float shakeTime )
    {
        // シェイクスカラーセット
        this.shakeTime = 1.0f;
        // A duration below 0.1 is treated as 0.1, which guards against dividing by zero. A 0.2
        // second shake gives an inverse of 5.
        this.shakeTimeInverse = 1.0f / Mathf.Max(0.1f, shakeTime);
        this.shakeScalar = shakeScalar;
        this.shakeSpeed = shakeSpeed;
    }

    public void Update()
    {
        // Also covers the state after Destroy, which clears root.
        if ( root == null ) {
            return;
        }

        // ズーム自動追尾別処理
        if ( zoomRoot ) {
            // 前回のズーム倍率セット
            zoomLastScale = zoomScale = Mathf.Lerp( zoomLastScale, zoomRoot.localScale.x, 0.3f );

            // Each frame closes 30% of the gap to zoomRoot's x scale, so the rate depends on frame
            // rate. Clearing zoomTime keeps the ease back from starting while tracking.
            update = true;
            zoomTime = 0.0f;
        }
        else
        if ( 0.0f < zoomTargetTime ) {
            // Runs only when no zoomRoot is set, and it wins over the ease back to base. The ease
            // fraction is 1 minus the remaining time.
            zoomTargetTime = Mathf.Max( 0.0f, zoomTargetTime - Time.deltaTime * cZoomTimeInv );

            // ズーム倍率選出
            zoomScale = Mathf.Lerp( zoomLastScale, zoomTarget, GameUtility.EaseOutQuart( (1.0f - zoomTargetTime) ) );

            update = true;
        }
        else
        if ( 0.0f < zoomTime ) {
            // Runs after the target ease has finished or was never set, and eases back to
            // zoomBase.
            zoomTime = Mathf.Max( 0.0f, zoomTime - Time.deltaTime * cZoomTimeInv );

            // ズーム倍率選出
            zoomScale = Mathf.Lerp( zoomLastScale, zoomBase, GameUtility.EaseOutQuart( (1.0f - zoomTime) ) );

            update = true;
        }

        if ( update ) {
            // ズーム倍率クランプ
            zoomScale = Mathf.Clamp( zoomScale, 0.5f, zoomFarMax );

            // ズーム倍率反転スケールセット
            zoomScaleInv = 1.0f / zoomScale;
            // The root is scaled by the inverse, so a zoomScale of 2 gives the root a scale of 0.5
            // and shows more of the field.
            root.localScale = new Vector3( zoomScaleInv, zoomScaleInv, 1.0f );

            // The vertical clamp range is shifted by this value. At zoomScale 1.25 the rootY term
            // is 0 and only the subOffset term remains.
            offset = rootY * (1.25f - zoomScale) - subOffset * zoomScale;
        }


        // フォロー自動追尾別処理
        if ( followRoot ) {
            // 指定位置をセットする(仮想解像度換算)
            Vector2 position = followRoot.position * SystemConfig.virtualScreenHeight * 0.5f;
            // The world position is scaled to virtual units, then multiplied by zoomScale and
            // added to the current followPoint.
            FollowConvertToPoint( ref position );
            followPoint = position;

            update = true;
        }
        else
        if ( 0.0f < followTime ) {
            // Runs only without a followRoot, easing from followLastPoint to followTo.
            followTime = Mathf.Max( 0.0f, followTime - Time.deltaTime * cFollowTimeInv );

            // フォローポイント選出
            followPoint = Vector2.Lerp( followLastPoint, followTo, GameUtility.EaseOutQuart( (1.0f - followTime) ) );

            update = true;
        }

        // 座標初期セット
        Vector2 localPoint = followPoint;

        // ゆれ処理
        if ( 0.0f < shakeTime ) {
            // The timer runs from 1 to 0. The angle and the EaseOutCubic weight both come from the
            // remaining time, so the sway changes as it ends.
            shakeTime = Mathf.Max( 0.0f, shakeTime - Time.deltaTime * shakeTimeInverse );

            // ゆれ計算
            float   shakeAngle      = this.shakeTime * 2.0f * Mathf.PI;
            float   shake           = GameUtility.EaseOutCubic( this.shakeTime );
            // shakeSpeed sets the sine cycles over the shake's life on each axis, and shakeScalar
            // sets the amplitude.
            Vector2 shakeValue      = new Vector2( Mathf.Sin( shakeAngle * shakeSpeed.x ) * shakeScalar.x, Mathf.Sin( shakeAngle * shakeSpeed.y ) * shakeScalar.y );

            // The shake is applied only to localPoint, so followPoint itself never carries the
            // shake.
            localPoint -= (shakeValue * shake);

            update = true;
        }


        // 行動更新
        if ( update ) {
            // 範囲クランプ
            Vector2 maxWH = new Vector2(Mathf.Max(0.0f, AreaWH - field.x * zoomScale),
                                        Mathf.Max(0.0f, AreaWH - field.y * zoomScale));

            // The half-range is AreaWH minus the half field times the zoom, and never below 0.
            // With a field.x of 300 at zoomScale 1 it is 356.25; a larger zoom can shrink it to 0
            // and pin x at 0.
            followPoint.x = Mathf.Clamp( followPoint.x, -maxWH.x, maxWH.x );
            followPoint.y = Mathf.Clamp( followPoint.y, -maxWH.y + offset, maxWH.y + offset );

            // The shaken point is clamped again, so a shake cannot push the view past the area.
            localPoint.x = Mathf.Clamp( localPoint.x, -maxWH.x, maxWH.x );
            localPoint.y = Mathf.Clamp( localPoint.y, -maxWH.y + offset, maxWH.y + offset );

            // ポジションセット
            root.localPosition = -localPoint * zoomScaleInv;

            // Update stays false until a zoom, follow or shake change sets it again.
            update = false;
        }
    }

    /// <summary>
    /// Maps a point into follow space by dividing by zoomScale and subtracting followPoint times
    /// zoomScale.
    /// </summary>
    public void PointConvertToFollow( ref Vector2 point )
    {
        point = point * zoomScaleInv - followPoint * zoomScale;
    }
    public void PointConvertToFollow( ref Vector3 point )
    {
        point = point * zoomScaleInv - (Vector3)followPoint * zoomScale;
    }
    /// <summary>
    /// Maps back by multiplying by zoomScale and adding followPoint. Update also uses this for the
    /// followRoot position.
    /// </summary>
    public void FollowConvertToPoint( ref Vector2 point )
    {
        point = point * zoomScale + followPoint;
    }
    public void FollowConvertToPoint( ref Vector3 point )
    {
        point = point * zoomScale + (Vector3)followPoint;
    }

    /// <summary>
    /// Only clears references. Initialize and SetRoot must run again before Update has any effect.
    /// </summary>
    public void Destroy()
    {
        // フォリアルをヌルクリアする
        root        = null;
        zoomRoot    = null;
        followRoot  = null;
    }
}

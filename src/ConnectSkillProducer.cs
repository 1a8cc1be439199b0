/*
 * Shows a connect skill notice: it finds team characters whose connect skills match another team
 * member, slides in a title, then spawns one list entry per match under this object and finally
 * starts a fade. GetParameta is the entry point; it computes positions from the virtual width and
 * scale, creates the title, plays a sound, records ed.transitParam.to and turns on UpdateState, or
 * destroys itself when nothing matches. While UpdateState is on, Update calls Processing each
 * frame, which runs the destroy or fade check before spawning. CreateCount, CreateTime and
 * DestroyTime are shared across these steps as counters and timers.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConnectSkillProducer : MonoBehaviour
{
    [System.Serializable]
    public class NoticeCharaSetData : Net.CharaData
    {
        public string cSkillDetailText;

        public NoticeCharaSetData() : base()
        {
            cSkillDetailText = string.Empty;
        }
        
        public NoticeCharaSetData( Net.CharaData _chara, string _text ) : base( _chara )
        {
            cSkillDetailText = _text;
        }
    }

    private float VirtualWidth;                  //現在の仮想解像度の横幅
    private float UniversalResolutionScale;      //現在の解像度で汎用解像度から伸縮した幅の値
    /// <summary>
    /// Filled by GetParameta with one entry per character and matching skill, spawned in list order
    /// and indexed by CreateCount.
    /// </summary>
    private List<NoticeCharaSetData> NoticeCharaDatas = new List<NoticeCharaSetData>();             //通知しないといけないユニットのリスト
    /// <summary>
    /// Entries spawned so far; used as the next index into NoticeCharaDatas and compared with its
    /// Count to stop spawning and start the fade timer.
    /// </summary>
    private int CreateCount;                     //生成カウント
    /// <summary>
    /// Snapshot of ed.transitParam.to when the notice starts; TitleObjectDestroy destroys the
    /// notice once the live value differs from it.
    /// </summary>
    private uint TransitParamTo;                   //スタート時の次の遷移画面情報
    #region 速度・時間
    public float LeftSpeed_Value;               //左スライド速度
    public float UpSpeed_Value;                 //上スライド速度
    public float FastCreateIntervalTime;        //一番初めに作成するユニット以外の出現にかかる時間
    public float AfterCreateIntervalTime;        //一番初めに作成するユニット以降の作成にかかる時間
    public float UpMoveIntervalTime;            //タイトルの搬送後移動のタイミングの時間調整
    public float TweenAlphaActive_RangeError;   //透明度制御の有効時間範囲の誤差
    /// <summary>
    /// CreateTime gathers Time.deltaTime between spawns and drops to 0 after each; DestroyTime only
    /// gathers once every entry is spawned.
    /// </summary>
    private float CreateTime;                    //作成時間
    private float DestroyTime;                   //消去時間
    #endregion
    #region 調整位置
    public float ListCreatePositionX_Adjustment;//リストの生成X軸微調整
    public float TitleGoalPositionX_Adjustment; //タイトルのゴールX軸微調整
    public float ListGoalPositionX_Adjustment;  //リストのゴールのX軸微調整
    public float CreateNoticeCharaListPositionY_Adjustment;//リストの生成Y軸微調整
    public float GoalNoticeCharaListPositionY_Adjustment;//リストのゴールY軸微調整
    private float TitleGoalPosition_X;           //タイトルのゴール位置のX軸          
    private float CreateNoticeCharaListPosition_Y;//リスト生成位置のY軸
    private float GoalNoticeCharaListPosition_Y; //リストゴール位置のY軸
    #endregion
    public float DestroyTime_Max;               //消去の最大時間
    public int CharaTextureScale;               //リストのキャラクターのテクスチャ拡縮率
    public TweenAlpha Producer_Alpha;           //透明度制御のスクリプト
    public GameObject ConnectSkillNoticeTitle;  //コネクトスキル通知タイトルのオブジェクト
    public GameObject ConnectSkillNoticeCharaList;//コネクトスキル対象のキャラクターのリストのオブジェクト
    public GameObject ConnectSkillNoticeCharaListEffect;//対象キャラクターのリスト演出オブジェクト
    private bool UpdateState;                         //プロデューサーの処理状態
    /// <summary>
    /// Set in Awake but not in Initialize, so the longer first interval is used only once per
    /// component.
    /// </summary>
    private bool AfterCreateState;                    //一番最初のリスト作成以降かどうか
    private ConnectSkillNoticeMove Copy_ConnectSkillNoticeTitle;//コネクトスキル通知タイトルのプロデューサー
    private Unit[] TeamUnits;

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    /// <summary>
    /// Resets the counters and stops processing; NoticeCharaDatas and AfterCreateState are left as
    /// they are.
    /// </summary>
    public void Initialize()                          //初期化
    {
        CreateCount = 0;
        CreateTime = 0;
        DestroyTime = 0;
        UpdateState = false;
    }

    void Awake()                                      //起動時
    {
        // The fade tween starts disabled so it only runs when TitleObjectDestroy turns it on.
        TweenAlphaState(false);
        AfterCreateState = false;
        Initialize();
    }
   
	void Start () 
    {
	}
	
	void Update ()                                    //稼働中の繰り返し
	{
        Processing();
	}

    public void Processing()
    {
        // Stays false until GetParameta finds at least one entry, so nothing runs before that.
        if (UpdateState)
        {
            TitleObjectDestroy(TransitParamTo, ed.transitParam.to, NoticeCharaDatas.Count, CreateCount, DestroyTime_Max);
            CreateConnectSkillCharaList(Copy_ConnectSkillNoticeTitle.transform);
        }
    }

    /// <summary>
    /// チーム情報とコネクトスキルデータをもとに該当があるかどうか調べて返す
    /// </summary>
    /// <param name="_teamUnit"></param>
    /// <returns></returns>
    public static List<NoticeCharaSetData> CheckNoticeCharaDatas( params Unit[] _TeamUnits )
    {
        ExternalData ed = SingleObject<ExternalData>.instance;
        List<NoticeCharaSetData> noticeCharaSetDatas = new List<NoticeCharaSetData>();

        //自分以外のチーム編成キャラ
        List<Unit> teamCharacters = new List<Unit>();

        for (int i = 0; i < _TeamUnits.Length; i++)
        {
            // The list is rebuilt each pass because RemoveAt changed it on the previous pass.
            teamCharacters.Clear();
            teamCharacters.AddRange( _TeamUnits );
            teamCharacters.RemoveAt( i );

            Unit unit = _TeamUnits[i];
            if (unit == null)
            {
                continue;
            }

            // 自身が持つコネクトスキル情報を取る
            foreach (uint connectSkillId in unit.connectSkills)
            {
                // Skill id 0 is skipped and never checked for a match.
                if (connectSkillId == 0)
                {
                    continue;
                }

                // マッチするユニット情報をチーム編成から持ってくる
                // ※ 存在しなければ、何もしない
                Unit[] mutchInfos = ed.ConnectSkillMatch( connectSkillId, teamCharacters.ToArray() );
                if (mutchInfos.Length == 0)
                {
                    continue;
                }

                NoticeCharaSetData noticeCharaSetData = new NoticeCharaSetData();
                noticeCharaSetData.chara_id = unit.id;
                // ConnectBuff is built with a null first argument here only to read its label.
                noticeCharaSetData.cSkillDetailText = new BattleScript.ConnectBuff( null, ed.GetConnectSkillData( connectSkillId ) ).getLabel;
                noticeCharaSetDatas.Add(noticeCharaSetData);
            }
        }
        return noticeCharaSetDatas;
    }
    /// <summary>
    /// Works like the Unit overload, but first resolves each chara_id to a Unit in Normal battle
    /// mode and skips ids that do not resolve; the entry copies the whole CharaData through the
    /// base constructor.
    /// </summary>
    public static List<NoticeCharaSetData> CheckNoticeCharaDatas( Net.CharaData[] teamCharas )
    {
        ExternalData ed = SingleObject<ExternalData>.instance;
        List<NoticeCharaSetData> noticeCharaSetDatas = new List<NoticeCharaSetData>();

        //自分以外のチーム編成キャラ
        List<Net.CharaData> teamCharacters = new List<Net.CharaData>();

        for( int i = 0; i < teamCharas.Length; i++ )
        {
            teamCharacters.Clear();
            teamCharacters.AddRange( teamCharas );
            teamCharacters.RemoveAt( i );

            Net.CharaData unit = teamCharas[i];
            if( unit == null )
            {
                continue;
            }
            
            //クエスト情報内のユニット情報
            Unit unitD = ed.GetUnit( unit.chara_id, GameConfig.BattleMode.Normal );
            
            if( unitD == null )
            {
                continue;
            }

            // 自身が持つコネクトスキル情報を取る
            foreach( uint connectSkillId in unitD.connectSkills )
            {
                if( connectSkillId == 0 )
                {
                    continue;
                }

                // マッチするユニット情報をチーム編成から持ってくる
                // ※ 存在しなければ、何もしない
                Unit[] mutchInfos = ed.ConnectSkillMatch( connectSkillId, teamCharacters.ToArray() );
                if (mutchInfos.Length == 0)
                {
                    continue;
                }
                NoticeCharaSetData noticeCharaSetData = new NoticeCharaSetData( unit, new BattleScript.ConnectBuff( null, ed.GetConnectSkillData( connectSkillId ) ).getLabel );
                noticeCharaSetDatas.Add( noticeCharaSetData );
            }
        }

        return noticeCharaSetDatas;
    }
    /// <summary>
    /// Converts the list to an array and delegates to the array overload.
    /// </summary>
    public static List<NoticeCharaSetData> CheckNoticeCharaDatas( List<Net.CharaData> _charas )
    {
        ExternalData ed = SingleObject<ExternalData>.instance;
        GameConfig.StageCategory category = (GameConfig.StageCategory)ed.userInfo.selectMissionData.category;

        return CheckNoticeCharaDatas(_charas.ToArray());
    }

    /// <summary>
    /// プロデューサーに引き渡す必要のあるパラメータ群
    /// </summary>
    /// <param name="_titleposition">シーンのルートオブジェクトのポジション</param>
    /// <param name="_VirtualWidth">実解像度の横幅</param>
    /// <param name="_UniversalResolutionScale">プロデューサーを生成するシーンが縮小している場合縮小比率</param>
    public void GetParameta( Vector3 _titleposition, float _VirtualWidth, float _UniversalResolutionScale, List<Net.CharaData> _charaDataList )
    {
        VirtualWidth = _VirtualWidth;
        UniversalResolutionScale = _UniversalResolutionScale;
        NoticeCharaDatas = CheckNoticeCharaDatas( _charaDataList );
        if (NoticeCharaDatas.Count != 0)
        {
            CreateNoticeCharaListPosition_Y = _titleposition.y + (CreateNoticeCharaListPositionY_Adjustment * UniversalResolutionScale);
            GoalNoticeCharaListPosition_Y = _titleposition.y + (GoalNoticeCharaListPositionY_Adjustment * UniversalResolutionScale);
            TitleGoalPosition_X = ((-(VirtualWidth * 0.5f)) + TitleGoalPositionX_Adjustment) * UniversalResolutionScale;

            //タイトルの作成
            Copy_ConnectSkillNoticeTitle = CreateTitle(_titlePosition: _titleposition);

            // The sound plays only when at least one entry will be shown.
            SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CONNECTSKILL_NOTICE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false );

            //処理のスタート
            TransitParamTo = ed.transitParam.to;
            UpdateState = true;
        }
        else
        {
            // With no entries, the children's mover components and this object are destroyed right
            // away.
            ObjDestroy();
        }
    }

    /// <summary>
    /// Instantiates the title prefab under this transform at the given position and copies the goal
    /// X, speeds and timing settings into its mover.
    /// </summary>
    private ConnectSkillNoticeMove CreateTitle(Vector3 _titlePosition)
    {
        ConnectSkillNoticeMove Title_Move = ResourceManager.CreateObject<ConnectSkillNoticeMove>(ConnectSkillNoticeTitle, transform, _titlePosition);
        Title_Move.GoalPosition_X                  = TitleGoalPosition_X;
        Title_Move.LeftSpeed_Value                 = LeftSpeed_Value;
        Title_Move.UpSpeed_Value                   = UpSpeed_Value;
        Title_Move.LeftMoveStopTime                = UpMoveIntervalTime;
        Title_Move.TweenAlphaActive_RangeError     = TweenAlphaActive_RangeError;
        return Title_Move;
    }

    /// <summary>
    /// Spawns at most one entry per call, timed by CreateTime. Example: FastCreateIntervalTime 0.5,
    /// AfterCreateIntervalTime 0.2 and three entries spawn at about 0.5 s, 0.7 s and 0.9 s, rounded
    /// to frame boundaries. Each entry starts at the title goal X plus
    /// ListCreatePositionX_Adjustment and the list creation Y, and is given the list goal X and
    /// goal Y as its target.
    /// </summary>
    public void CreateConnectSkillCharaList(Transform _Title_Trans)
    {
        //数値変換
        float TitlePosition = Mathf.Abs(_Title_Trans.position.x - TitleGoalPosition_X);
        TitlePosition = 0;
        float ApproximateValue = 0.001f;
        if (TitlePosition < ApproximateValue)
        {
            // Same formula as the title goal X, but with the list goal adjustment.
            float _Create_X_Position = ((-(VirtualWidth * 0.5f)) + ListGoalPositionX_Adjustment) * UniversalResolutionScale;
            float _Goal_X_Position = GoalNoticeCharaListPosition_Y;

            if (CreateCount < NoticeCharaDatas.Count)
            {
                CreateTime += Time.deltaTime;
                if (!AfterCreateState)
                {
                    //規定時間を満たした場合、登録されているものを生成する
                    if (CreateTime >= FastCreateIntervalTime)
                    {
                        // Instantiated in world space at the creation point, then reparented
                        // below.
                        GameObject ConnectSkillNoticeCharaListObj = Instantiate(ConnectSkillNoticeCharaList, new Vector3(TitleGoalPosition_X + ListCreatePositionX_Adjustment, CreateNoticeCharaListPosition_Y, 0), Quaternion.identity) as GameObject;
                        ConnectSkillNoticeMove CharaList_Move = ConnectSkillNoticeCharaListObj.GetComponent<ConnectSkillNoticeMove>();
                        CharaList_Move.CharaListDataSet( NoticeCharaDatas[CreateCount], CharaTextureScale );
                        Vector3 CreateCraList_Position = new Vector3( _Create_X_Position, _Goal_X_Position, 0 );

                        // Reparenting keeps the world position, and the scale is reset to one.
                        ConnectSkillNoticeCharaListObj.transform.parent = transform;
                        ConnectSkillNoticeCharaListObj.transform.localScale = Vector3.one;
                        CharaList_Move.GetParameta(CreateCraList_Position, LeftSpeed_Value, UpSpeed_Value, UpMoveIntervalTime, TweenAlphaActive_RangeError);

                        // Resetting the timer and setting AfterCreateState makes later spawns wait
                        // for AfterCreateIntervalTime.
                        CreateTime = 0;
                        CreateCount++;
                        AfterCreateState = true;
                    }
                }
                else
                {
                    if (CreateTime >= AfterCreateIntervalTime)
                    {
                        GameObject ConnectSkillNoticeCharaListObj = Instantiate(ConnectSkillNoticeCharaList, new Vector3(TitleGoalPosition_X + ListCreatePositionX_Adjustment, CreateNoticeCharaListPosition_Y, 0), Quaternion.identity) as GameObject;
                        ConnectSkillNoticeMove CharaList_Move = ConnectSkillNoticeCharaListObj.GetComponent<ConnectSkillNoticeMove>();
                        CharaList_Move.CharaListDataSet(NoticeCharaDatas[CreateCount], CharaTextureScale);
                        Vector3 CreateCraList_Position = new Vector3( _Create_X_Position, _Goal_X_Position, 0 );
                        CharaList_Move.GetParameta(CreateCraList_Position, LeftSpeed_Value, UpSpeed_Value, UpMoveIntervalTime, TweenAlphaActive_RangeError);

                        ConnectSkillNoticeCharaListObj.transform.parent = transform;
                        ConnectSkillNoticeCharaListObj.transform.localScale = Vector3.one;

                        CreateTime = 0;
                        CreateCount++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Receives the snapshot, live transition target, entry count, spawn count and max time as
    /// arguments. Once every entry is spawned, DestroyTime grows each frame, and after
    /// _DestroyTime_Max seconds the alpha tween is enabled and kept enabled on later frames.
    /// </summary>
    public void TitleObjectDestroy(uint TransitParamTo, uint BaseTransitParamTo, int UnitsCount, int _CreateCount, float _DestroyTime_Max)
    {
        if (TransitParamTo != BaseTransitParamTo)
        {
            ObjDestroy();
        }
        if (UnitsCount == _CreateCount)
        {
            DestroyTime += Time.deltaTime;
            if (DestroyTime >= _DestroyTime_Max)
            {
                TweenAlphaState(true);
            }
        }
    }
    /// <summary>
    /// Destroys the ConnectSkillNoticeMove components found on this object and its children, then
    /// this GameObject, and with it its children; Unity applies these destroys at the end of the
    /// frame.
    /// </summary>
    public void ObjDestroy()
    {
        ConnectSkillNoticeMove[] ConnectSkillNotices = GetComponentsInChildren<ConnectSkillNoticeMove>();
        for (int i = 0; i < ConnectSkillNotices.Length; i++)
        {
            if (ConnectSkillNotices[i])
            {
                Destroy(ConnectSkillNotices[i]);
            }
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Enables or pauses the fade tween, and does nothing when Producer_Alpha is not assigned.
    /// </summary>
    public void TweenAlphaState(bool State)
    {
        if (Producer_Alpha)
        {
            Producer_Alpha.enabled = State;
        }
    }
}

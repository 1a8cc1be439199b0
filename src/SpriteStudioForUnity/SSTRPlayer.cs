/*
 * Plays an animation by setting the Animator's time by hand. Awake sets the Animator speed to 0,
 * and Update calls Animator.Play with a normalized time that it computes itself. Normal mode adds
 * scaled deltaTime and loops or stops inside a window set by labels. Lerp mode maps a caller-set t
 * into that window. Sync mode waits for a parent player to push time through SyncPlay. Play runs
 * ChangeSSTRData and SetUp to load the data and cache values, then PlayStart to resolve the
 * window. User data entries whose time is crossed are raised through the controller's
 * OnStringEvent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SpriteStudioForUnity
{
    /// <summary>
    /// SpriteStudioのアニメーションの再生を制御するクラス
    /// </summary>
    public class SSTRPlayer : MonoBehaviour
    {
        public enum PlayType
        {
            Normal,     //通常再生（タイムライン設定に応じて）
            Lerp,       //時間を線形補間で指定
            Sync,       //親に同期して再生
        }

        /// <summary>
        /// One frame at 30 fps. It converts offsetFrame to seconds and shifts each user data time
        /// by one frame.
        /// </summary>
        public const float FRAME_TIME = 1f/30f;

        private Animator _animator;

        /// <summary>
        /// 再生するアニメーションのデータ
        /// インスペクタで指定
        /// </summary>
        [SerializeField]
        private SSTRData _animeData;
        public SSTRData animeData{ get{ return this._animeData; } }

        /// <summary>
        /// The two label names are looked up case-insensitively by PlayStart. An empty or unknown
        /// name gives the whole animation, from 0 to length.
        /// </summary>
        public string startLabel = string.Empty;
        public string endLabel = string.Empty;

        //アニメーションの再生回数 0で無制限
        public int playCountOrder = 0;
        //再生のスピード
        public float playSpeed = 1f;
        //ポーズ中かどうか
        bool _pause;
        public bool pause { set { _pause = value; } get { return this._pause; } }

        /// <summary>
        /// Playback window in seconds, set by PlayStart and optionally narrowed by the
        /// five-argument Play.
        /// </summary>
        float _start, _end;

        /// <summary>
        /// Frames added to the start time, used only when the start label is found. For example, 3
        /// frames adds 0.1 s.
        /// </summary>
        public int offsetFrame = 0;

        PlayType _type = PlayType.Normal;

        int _loopCount = 0;     //ループした回数
        /// <summary>
        /// Set by Stop, by a parent player's sync, or by Play when data cannot be loaded. Update
        /// returns early while it is true.
        /// </summary>
        public bool stop
        {
            get;
            private set;
        }
        /// <summary>
        /// Raised when a different controller is assigned. The next Update then calls PartsInit
        /// once before anything else, which needs ctrl to have been assigned.
        /// </summary>
        bool _init = false;

        //現在の再生時間
        float _time = 0.0f;
        //前のアップデートの再生時間
        float _lastTime = 0f;
        //aninmeData.lengthを毎フレームの除算を避けるための逆数
        float _lenInv;

        //再生するAnimatorに設定されているモーションのハッシュ値
        int _pathHash;
        
        /// <summary>
        /// Clamped to 0..1 when used, so the initial -1 behaves as 0 until SetLerpT is called.
        /// </summary>
        float _lerpT = -1f;

        /// <summary>
        /// Makes the next Update call Animator.Play even when the time has not changed, for example
        /// right after PlayStart.
        /// </summary>
        bool _forceUpdate = false;
        
        public SSController ctrl
        {
            set{ this._ctrl = value; }
        }

        public int playCount{ get{ return this._loopCount; } }
        public float getTime{ get{ return this._time; } }
        /// <summary>
        /// Position as a fraction of the length. It stays 0 when the length is 0, because _lenInv
        /// is 0 then.
        /// </summary>
        public float getT{ get{ return this._time*this._lenInv; } }

        SSTRData.UserData[] _uds;
        /// <summary>
        /// Stays -1 until SetUp counts the user data entries.
        /// </summary>
        int _udLen = -1;
        
        /// <summary>
        /// Child players whose time this player drives, and the parent this player follows. Both
        /// are kept in step by SetSyncParent.
        /// </summary>
        List<SSTRPlayer> syncPlayers = new List<SSTRPlayer>();
        SSTRPlayer parentPlayer = null;

        SSController _ctrl;


        /// <summary>
        /// Speed 0 stops the Animator from advancing on its own, so only the Play calls below move
        /// it. An Animator component is required.
        /// </summary>
        void Awake()
        {
            this.stop = false;
            this._animator = this.gameObject.GetComponent<Animator>();
            this._animator.speed = 0;
            
            // An Animator without a controller falls back to the controller stored in the data.
            if(_animator.runtimeAnimatorController == null && _animeData != null)
            {
                _animator.runtimeAnimatorController = _animeData.controller;
            }
            
            this.SetUp();//アニメーションを再生するコントローラをセット

        }

        void Update () {
            // Runs before the data and stop checks, so a controller swap still initialises the
            // parts while playback is stopped.
            if(this._init)
            {
                _ctrl.PartsInit();
                this._init = false;
            }

            if(_animeData == null) return;
            if(stop){ return; }
            if(_pause){ /** PAUSE 時は停止 **/ return; }

            switch(_type)
            {
                case PlayType.Normal:
                    // Time advances in seconds scaled by playSpeed. For example, a speed of 2 at
                    // 60 fps adds about 0.033 s per frame.
                    this._time += Time.deltaTime*playSpeed;

                    if(this._time >= this._end )
                    {	//再生ループの際の処理
                        bool doPlay = false;	//再生を続けるかの判定
                        // A value of 0 or less loops forever. With playCountOrder 3, loops happen
                        // at _loopCount 0 and 1, and at 2 the test 3 < 3 fails, so the animation
                        // plays three times.
                        if(playCountOrder <= 0)
                        {	//playCountOrderが０以下：ループ
                            doPlay = true;
                        }
                        else if(this._loopCount+1 < playCountOrder)
                        {	//指定した回数再生
                            doPlay = true;
                        }

                        if(doPlay)
                        {	//再生時の挙動
                            // Carries the overshoot into the next loop. With start 0, end 2 and
                            // time 2.05, time becomes 0.05. An overshoot of at least a full length
                            // restarts exactly at start.
                            float t = this._time - this._end;
                            if(t >= _animeData.length) t = 0.0f;
                            _time = this._start + t;

                            this._loopCount ++;
                        }
                        else
                        {	//指定の回数を超えて再生時の挙動

                            // Clamps time to the end pose. Stop only sets the flag, so the rest of
                            // this Update still shows that pose and tells sync children to stop.
                            this._time = this._end;

                            this.Stop();
                        }
                    }
                break;

                case PlayType.Lerp:
                    // For example, start 1, end 3 and _lerpT 0.25 give a time of 1.5.
                    this._time = this._start + (this._end - this._start)*System.Math.Min(1,System.Math.Max(0,this._lerpT));
                break;


                case PlayType.Sync:
                    // A Sync player's time comes only from its parent's SyncPlay, so Update does
                    // nothing more here.
                    return;
            }


            // Skips the Animator call when nothing changed, unless a fresh Play forced it.
            if( this._time != this._lastTime || this._forceUpdate)
            {
                //ユーザーデータが埋め込まれている時はその値を取得
                if(this._udLen != 0)
                {
                    if( this._ctrl.OnStringEvent != null )
                    {
                        float update_time = this._lastTime;

                        // Fires each entry whose time plus one frame lies in (lastTime, time], in
                        // array order. An entry at 0.5 has ts 0.533, so with lastTime 0.52 and
                        // time 0.55 it fires.
                        bool hit = false;
                        for(int i = 0 ; i < this._udLen ; i ++)
                        {
                            float ts = this._uds[i].time+FRAME_TIME;
                            if(this._lastTime < ts)
                            {
                                if(ts <= this._time)
                                {
                                    this._ctrl.OnStringEvent(this._uds[i].data);
                                    update_time = System.Math.Max(update_time,ts);

                                    hit = true;
                                }
                            }
                        }

                        if( hit )
                        {
                            // Pulls time back to the latest event point crossed, 0.533 in that
                            // example, so the event's frame is shown and playback continues from
                            // there.
                            this._time = update_time;
                        }
                    }
                }
                
                // Normalized time is time times the inverse length, so time 1 with length 2 plays
                // at 0.5 on layer 0.
                this._animator.Play(this._pathHash,0,this._time*this._lenInv);
                
                this._lastTime = this._time;
                this._forceUpdate = false;
            }

            // Walking backwards lets RemoveAt drop destroyed players without skipping an element.
            // Children receive elapsed time since this player's start.
            for(int i = this.syncPlayers.Count-1 ; 0 <= i ; i --)
            {
                if(this.syncPlayers[i] == null)
                {
                    this.syncPlayers.RemoveAt(i);
                }
                else
                {
                    this.syncPlayers[i].SyncPlay(this._time-this._start,this.stop);
                }
            }
        }

        /// <summary>
        /// Maps the parent's elapsed time into this player's own window. Beyond that window it
        /// clamps rather than loops: with a window of 1..2 and elapsed 1.5, time becomes 2. Events
        /// fire as in Update, but time is not pulled back.
        /// </summary>
        void SyncPlay(float time,bool stop)
        {
            if(this._type != PlayType.Sync)
            {
                return;
            }

            this._time = this._start + System.Math.Min(this._end-this._start,time);
            this.stop = stop;

            //ユーザーデータが埋め込まれている時はその値を取得
            if(this._udLen != 0)
            {
                if( this._ctrl.OnStringEvent != null )
                {
                    for(int i = 0 ; i < this._udLen ; i ++)
                    {
                        float ts = this._uds[i].time+FRAME_TIME;
                        if(this._lastTime < ts)
                        {
                            if(ts <= this._time)
                            {
                                this._ctrl.OnStringEvent(this._uds[i].data);
                            }
                        }
                    }
                }
            }
            
            if(this._animator.runtimeAnimatorController != null)
            {
                this._animator.Play(this._pathHash,0,this._time*this._lenInv);
            }
            this._lastTime = this._time;
        }

        public void SetPlayType( PlayType type )
        {
            this._type = type;
        }

        public void SetLerpT(float t)
        {
            this._lerpT = t;
        }
        
        /// <summary>
        /// Moves this player from the old parent's list to the new one, and null detaches it. The
        /// play type is not changed, so following the parent also needs SetPlayType(Sync).
        /// </summary>
        public void SetSyncParent( SSTRPlayer parent )
        {
            if(this.parentPlayer == parent)
            {
                return;
            }
            
            if(this.parentPlayer)
            {
                if(this.parentPlayer.syncPlayers.Contains(this))
                {
                    this.parentPlayer.syncPlayers.Remove(this);
                }
            }

            this.parentPlayer = parent;
            if(this.parentPlayer)
            {
                if(!this.parentPlayer.syncPlayers.Contains(this))
                {
                    this.parentPlayer.syncPlayers.Add(this);
                }
            }
        }

        /// <summary>
        /// Acts only on a real change, and flags _init so the parts are re-initialised on the next
        /// Update. SetUp is not called here.
        /// </summary>
        public RuntimeAnimatorController controller
        {
            set
            {
                if(this._animator.runtimeAnimatorController != value)
                {
                    this._init = true;
                    this._animator.runtimeAnimatorController = value;
                }
            }
        }

        /// <summary>
        /// アニメーションの再生
        /// </summary>
        /// <param name="playCount">アニメーションのループする数</param>
        public void Play(SSTRData data,int playCount,bool isRandomTime = false)
        {
            // The count is stored even when loading fails and playback is marked stopped.
            this.playCountOrder = playCount;

            if(!ChangeSSTRData(data))
            {
                stop = true;
                return;
            }

            this.PlayStart();

            // With isRandomTime, Normal mode starts at a random point inside the window.
            TimeSetUp(isRandomTime);
        }

        public void Play(SSTRData data,int playCount,bool playSetting,float startT,float endT )
        {
            this.playCountOrder = playCount;

            if(!ChangeSSTRData(data))
            {
                stop = true;
                return;
            }
            
            this.PlayStart();
            

            if( playSetting == false )
            {
                TimeSetUp(false);
            }
            else
            {
                // startT and endT are fractions of the label window. With start 1, end 5, startT
                // 0.25 and endT 0.5, end becomes 3 and start becomes 2. End is computed first
                // because both lines need the original start.
                float anmLength = this._end-this._start;
                this._end = this._start + anmLength * endT;
                this._start += anmLength * startT;

                TimeSetUp(false);
            }
        }

        /// <summary>
        /// Resolves the window from the labels and resets pause, stop and the loop count.
        /// _forceUpdate makes the first frame draw even if the time is unchanged.
        /// </summary>
        void PlayStart()
        {
            this._animator.enabled = true;
            
            this._start = this._animeData.GetLabelTime(this.startLabel);
            this._end   = this._animeData.GetLabelTime(this.endLabel);

            //ラベルの値が-を指している時は開始・終了時間が取得できないので0からSSAEファイルの再生時間に変更
            if( this._start < 0.0f ) this._start = 0f;
            else this._start += offsetFrame*FRAME_TIME;
            if( this._end < 0.0f) this._end = this._animeData.length;

            this._pause = false;
            this.stop = false;
            this._loopCount = 0;
            this._forceUpdate = true;
        }

        void TimeSetUp( bool isRandomTime )
        {
            switch(_type)
            {
                case PlayType.Normal:
                    // Normal mode also sets _lastTime, so user data between the old position and
                    // the new start does not fire. Lerp mode keeps the old _lastTime, and Sync
                    // mode changes neither.
                    _time = this._lastTime = isRandomTime ? Random.Range(this._start,this._end) : this._start;
                break;

                case PlayType.Lerp:
                    this._time = this._start + (this._end - this._start) * System.Math.Min(1,System.Math.Max(0,this._lerpT));
                break;
            }
        }

        /// <summary>
        /// 再生を停止する時の処理
        /// </summary>
        public void Stop()
        {
            this.stop = true;
        }

        public void SeekHead()
        {
            // Resets the time and the Animator pose only. _lastTime and the window stay as they
            // were.
            this._time = 0f;
            this._animator.Play(this._pathHash,0,0);
        }

        public bool ChangeSSTRData( SSTRData data )
        {
            // Swaps data only for a non-null, different object. Null or the same data keeps the
            // current state.
            if(data && _animeData != data)
            {
                this._animeData = data;
                this.controller = data.controller;

                this.SetUp();
            }

            // True only when both data and a controller are present. Play treats false as a reason
            // to stop.
            return this._animeData != null && this._animator.runtimeAnimatorController != null;
        }

        private void SetUp()
        {
            if(this._animeData == null || this._animator.runtimeAnimatorController == null) return;

            //SSTRDataのステートファイルの0番目のデータから参照して再生するアニメーションの名前のハッシュ値を取得
            this._pathHash = Animator.StringToHash(this._animator.runtimeAnimatorController.animationClips[0].name);
            
            // A length of 0 gives an inverse of 0 instead of a division by zero, so normalized
            // time stays 0.
            this._lenInv = this._animeData.length == 0 ? 0 : 1f/this._animeData.length;
            
            this._uds = this._animeData.userdata;
            this._udLen = this._uds != null ? this._uds.Length : 0;
        }

        void LabelEvent(string val)
        {
            if(_animeData == null) return;
            if(endLabel == val)
            {
            }
        }

        public void Free()
        {
            // Passes the release on to the loaded data, if there is any.
            if(_animeData != null)
            {
                _animeData.Free();
            }
        }
    }
}

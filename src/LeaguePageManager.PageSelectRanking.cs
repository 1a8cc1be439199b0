using System;
using UnityEngine;

public partial class LeaguePageManager
{
    /// <summary>
    /// データページ(リーグ_ランキング選択)
    /// </summary>
    [Serializable]
    public class DataPageLeagueSelectRanking
    {


    }
    /// <summary>
    /// ページ(リーグ_ランキング選択)
    /// </summary>
    [Serializable]
    public class PageLeagueSelectRanking : PageBase
    {

        /// <summary>
        /// データページ
        /// </summary>
        private DataPageLeagueSelectRanking dataPageLeagueSelectRanking
        {
            get
            {
                return lgpm.dataPageLeagueSelectRanking;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name='_mpb'>
        /// 上位クラスインスタンス
        /// </param>
        /// <param name='_root'>
        /// ルートオブジェクトトランスフォーム
        /// </param>
        public PageLeagueSelectRanking(ManagerPageBase mpb, Transform root) : base(mpb, root)
        {
        }

        /// <summary>
        /// 開始処理
        /// </summary>
        public override void Start()
        {
            // 基本処理
            base.Start();

        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public override void End()
        {
            // 基本処理
            base.End();

        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public override void Update()
        {
            // 基本処理
            base.Update();

        }

        /// <summary>
        /// 指定した遷移への遷移可否の判定
        /// </summary>
        /// <returns>
        /// true = 遷移可能 / false = 遷移不可
        /// </returns>
        /// <param name='transitMode'>
        /// 遷移モード
        /// </param>
        public override bool isOnTransitMode(TransitMode transitMode)
        {
            // Claims only the ranking selection mode; the top page also claims this mode.
            return TransitMode.League_SelectRanking == transitMode;
        }

    }
}

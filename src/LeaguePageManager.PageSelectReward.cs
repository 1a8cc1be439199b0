using System;
using UnityEngine;

public partial class LeaguePageManager
{
	/// <summary>
	/// データページ(リーグ_報酬選択)
	/// </summary>
	[Serializable]
	public class DataPageLeagueSelectReward
	{


	}
	/// <summary>
	/// ページ(リーグ_報酬選択)
	/// </summary>
	[Serializable]
	public class PageLeagueSelectReward : PageBase
	{

		/// <summary>
		/// データページ
		/// </summary>
		private DataPageLeagueSelectReward dataPageLeagueSelectReward
		{
			get
			{
				return lgpm.dataPageLeagueSelectReward;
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
		public PageLeagueSelectReward(ManagerPageBase mpb, Transform root) : base(mpb, root)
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
			// Claims only the reward selection mode; the top page also claims this mode.
			return TransitMode.League_SelectReward == transitMode;
		}

	}
}

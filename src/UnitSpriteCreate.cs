/*
 * Prepares and assembles unit sprites in two phases. AddLoadList registers resource names for an
 * OrderInfo with SpriteResourceManager: the mock, textures, cut-in icons, animations in base, R
 * and L forms, and special effects. CreateUnit later takes the same order and clones the mock's
 * SSController. It applies the textures and resolves each animation into an ExAnimSet with
 * fallbacks, then passes a MadeInfo to SpriteUnitController.Making. IDs become resource names
 * through zero-padded formatting. Skill sets with no animation of their own are cloned from the
 * sStand set, tracked in makeDatas and destroyed by Refresh.
 */
using SpriteStudioForUnity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニットカードスプライト生成
/// </summary>
public class UnitSpriteCreate : SingleObject<UnitSpriteCreate>
{
	/// <summary>
	/// ユニットカードスプライト生成情報
	/// </summary>
	public class OrderInfo
	{

		public int mock_id = -1;		// モックID
		public int sprite_id;           // スプライトID		
		/// <summary>
		/// An ID left at -1 still produces a name when formatted; for example -1 with IdFormat
		/// gives "-0000000001".
		/// </summary>
		public long stand_id = -1;      // 待機アニメーションID
		public long stand_exId = -1;    // 特別待機アニメーションID
		public long move_id = -1;       // 移動アニメーションID
		public long attack_id = -1;     // 攻撃アニメーションID
		public long chain_id = -1;      // チェインアニメーションID
		public long mount_id = -1;      // 召喚アニメーションID
		public int cutin_id;            // カットインアイコン
		public long hit_id = -1;        // 被弾アニメーションID
		public bool rare;               // レアかどうか
		public bool plus;               // 凸ツールで使用するフラグ
		public List<int> gimmickIds = new List<int>();    //  モック固有ギミック用のエフェクトID

		/// <summary>
		/// ステートアニメーションID
		/// </summary>
		public long stand_sExId = -1;

		/// <summary>
		/// ローアニメーションID
		/// </summary>
		public long stand_ssExId = -1;

		/// <summary>
		/// フェイクゆにコマンド用アニメーション情報を使用するか
		/// </summary>
		public bool useFake;

		/// <summary>
		/// CreateUnit reads ex_ids and ex_efs in parallel by index, so ex_efs needs at least as
		/// many entries as ex_ids.
		/// </summary>
		public List<long> ex_ids = new List<long>();		// 必殺アニメーションID
		public List<uint> ex_efs = new List<uint>();		// 必殺エフェクトID
	}

	/// <summary>
	/// 生成情報
	/// </summary>
	public class MadeInfo
	{
		public bool isRare;				// レアかどうか
		public Texture2D tex0;			// 汎用テクスチャ
		public Texture2D tex1;			// イラストテクスチャ
		public Texture2D cutinIcon;		// カットインアイコンテクスチャ
		public Texture2D rareCutinIcon;	// カットインアイコン(レア)テクスチャ
		public Texture2D chainIcon;     // チェインカットインアイコンテクスチャ

		// アニメーション群
		public ExAnimSet stand;
		public ExAnimSet move;
		public ExAnimSet attack;
		public ExAnimSet hit;
		public ExAnimSet chain;
		public ExAnimSet mount;

		public ExAnimSet sStand;
		public ExAnimSet ssStand;

		public ExAnimSetSkill ex_fake; // フェイクゆに用
		public ExAnimSetSkill[] exs;
	}

	/// <summary>
	/// アニメーション一式
	/// </summary>
	public class ExAnimSet
	{
		public SSTRData anim;   // アニメーション
		public SSTRData animR;  // 右向きアニメーション
		public SSTRData animL;  // 左向きアニメーション

		/// <summary>
		/// 時間を取得する
		/// </summary>
		/// <returns></returns>
		public float GetLength()
		{
			// Unity's bool conversion treats null and destroyed objects as false. Checking in the
			// order anim, animL, animR gives the first present clip's length, or 0 when none is
			// set.
			if( anim )
				return anim.length;
			if( animL )
				return animL.length;
			if( animR )
				return animR.length;

			return 0.0f;
		}

		/// <summary>
		/// ユーザーデータを取得する
		/// </summary>
		/// <returns></returns>
		public List<SSTRData.UserData> GetUserDataList()
		{
			// Returns a copy, so callers can add entries without touching the clip's own userdata
			// array until SetUserData writes it back.
			if( anim )
				return new List<SSTRData.UserData>( anim.userdata );

			if( animL )
				return new List<SSTRData.UserData>( animL.userdata );

			if( animR )
				return new List<SSTRData.UserData>( animR.userdata );

			return new List<SSTRData.UserData>();
		}

		/// <summary>
		/// ユーザーデータを反映する
		/// </summary>
		/// <param name="userdata"></param>
		public void SetUserData( SSTRData.UserData[] userdata ) 
		{
			// Writes the same array to every clip present, so all variants share one array after
			// this call.
			if( anim )
				anim.userdata = userdata;

			if( animL )
				animL.userdata = userdata;

			if( animR )
				animR.userdata = userdata;
		}
	}

	/// <summary>
	/// 必殺スキル用データ
	/// </summary>
	public class ExAnimSetSkill : ExAnimSet
	{
		public string ef;          // エフェクト名
		public bool make_motion;   // スペシャル情報から生成したか
	}

	/// <summary>
	/// アニメーションファイル.No整数フォーマット
	/// </summary>
	public static string UnderFormat { get { return "D5"; } }
	/// <summary>
	/// IDフォーマット
	/// </summary>
	public static string IdFormat { get { return "D10"; } }
	/// <summary>
	/// モックフォーマット
	/// </summary>
	public static string MockFormat { get { return "D4"; } }

	// リソース管理
	SpriteResourceManager _srm = null;
	private SpriteResourceManager srm
	{
		get
		{
			// Fetches the singleton lazily, and again whenever the cached one is null or
			// destroyed.
			if( !_srm ) 
				_srm = SingleObject<SpriteResourceManager>.instance;

			return _srm;
		}
	}

	// 臨時生成アニメーション
	List<SSTRData> makeDatas = new List<SSTRData>();

	private void Awake()
	{
		// Reparents under GameManager only when one exists.
		if( GameManager.instance )
			this.GetTransform().parent = GameManager.instance.transform;
	}

	private void Start()
	{
		this.GetGameObject().SetActive( false );
	}

	/// <summary>
	/// ユニットスプライトを作成する
	/// </summary>
	/// <param name="order"></param>
	/// <returns></returns>
	public SpriteUnitController CreateUnit( OrderInfo order )
	{
		// MockFormat pads to four digits, so mock_id 12 becomes "0012". A missing controller, or a
		// failed controller creation, returns null before any texture work.
		string mock_name = order.mock_id.ToString( MockFormat );
		SSController ssCtrl = srm.GetUnitSprite( mock_name );
		if( !ssCtrl )
			return null;
		ssCtrl = GameObject.Instantiate<SSController>( ssCtrl );
		// Unity names instances with a "(Clone)" suffix; removing it keeps the same name as the
		// source.
		ssCtrl.name = ssCtrl.name.Replace( "(Clone)", string.Empty );

		SpriteUnitController spriteUnitCtrl = SpriteResourceManager.CreateControllerObject<SpriteUnitController>( ssCtrl );
		if( !spriteUnitCtrl )
			return null;

		MadeInfo made_info = new MadeInfo();

		// アイコンテクスチャ反映
		made_info.isRare   = order.rare;
		made_info.tex0     = srm.GetUnitTexture( "common" );
		ssCtrl.SetTexture( 0, made_info.tex0 );

		// 汎用モックチェック
		bool is_common = true;
		// A mock with no texture in slot 1 gets the illustration texture named by sprite_id, so 7
		// becomes "00007". is_common tells Making which case applies.
		if( !ssCtrl.IsTexture( 1 ) ) 
		{
			// 汎用モックではない
			made_info.tex1 = srm.GetUnitTexture( order.sprite_id.ToString( UnderFormat ) );
			ssCtrl.SetTexture( 1, made_info.tex1 );
			is_common      = false;
		}

		string cut_name            = order.cutin_id.ToString( UnderFormat );
		// Cut-in icons are fetched only when srm reports them present and are null otherwise; the
		// chain icon is requested without that check.
		made_info.cutinIcon        = srm.IsCutIn( cut_name ) ? srm.GetCutIn( cut_name ) : null;
		made_info.rareCutinIcon    = srm.IsRareCutIn( cut_name ) ? srm.GetRareCutIn( cut_name ) : null;
		made_info.chainIcon        = srm.GetChain( cut_name );

		// デフォルトアニメーションを取得しておく
		SSTRData defaultAnim    = GetUnitAnime( order.stand_id, false );

		// アニメーション登録
		made_info.stand      = ConvertExAnime( order.stand_exId.ToString( IdFormat ), defaultAnim );
		// The three stand sets fall back to the stand_id clip when none of their own base, R or L
		// clips exist.
		made_info.sStand     = ConvertExAnime( order.stand_sExId.ToString( IdFormat ), defaultAnim );
		made_info.ssStand    = ConvertExAnime( order.stand_ssExId.ToString( IdFormat ), defaultAnim );
		// With a null default, a set with no clips comes back as an ExAnimSet whose three clips
		// are null, not as null.
		made_info.move       = ConvertExAnime( order.move_id.ToString( IdFormat ), null );	//最初から無いのはめくり移動アニメ
		made_info.attack     = ConvertExAnime( order.attack_id.ToString( IdFormat ), null ); //最初から無いのは攻撃遅延中待機アニメ	
		made_info.hit        = ConvertExAnime( order.hit_id.ToString( IdFormat ), null ); 	//最初から無いのは攻撃遅延中待機アニメ													
		made_info.chain      = ConvertExAnime( order.chain_id.ToString( IdFormat ), null );
		// The one-argument overload returns null when no mount clip exists.
		made_info.mount      = ConvertExAnime( order.mount_id.ToString( IdFormat ) );

		made_info.exs    = new ExAnimSetSkill[ order.ex_ids.Count ];

		// The fake set uses ID 0 and effect 0, formatted as "0000000000" and "00000", and like
		// every skill set it falls back to clones of sStand.
		made_info.ex_fake = order.useFake ? ConvertExAnimeSkill( 0.ToString( IdFormat ), 0.ToString( UnderFormat ), made_info.sStand ) : null;

		// Fills from the last index down; each slot i pairs ex_ids[i] with ex_efs[i].
		for( int i = order.ex_ids.Count - 1; 0 <= i; --i ) 
			made_info.exs[i] = ConvertExAnimeSkill( order.ex_ids[i].ToString( IdFormat ), order.ex_efs[i].ToString( UnderFormat ), made_info.sStand );

		// スプライトユニットコントローラーを生成
		spriteUnitCtrl.Making( made_info, is_common );

		// ローカル情報を初期化
		made_info.tex0        = null;
		// This line and the ones below clear made_info after Making has run; the method returns
		// only spriteUnitCtrl.
		made_info.tex1        = null;
		made_info.cutinIcon   = null;
		made_info.rareCutinIcon = null;
		made_info.chainIcon   = null;
		made_info.stand       = null;
		made_info.move        = null;
		made_info.attack      = null;
		made_info.hit         = null;
		made_info.chain       = null;
		made_info.mount       = null;
		made_info.sStand      = null;
		made_info.ssStand     = null;
		made_info.ex_fake     = null;
		made_info.exs         = null;

		return spriteUnitCtrl;
	}

	/// <summary>
	/// モーション用データを生成する
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	private ExAnimSet ConvertExAnime( string name )
	{
		ExAnimSet ret = new ExAnimSet();

		ret.animR = GetUnitAnime( name + "R", false );
		ret.animL = GetUnitAnime( name + "L", false );
		// Base, R and L clips are each optional; this overload returns null only when all three
		// are missing.
		ret.anim  = GetUnitAnime( name, false );

		// モーション情報が欠けていたらnull
		if( ret.anim == null && ret.animR == null && ret.animL == null )
			return null;

		return ret;
	}

	/// <summary>
	/// モーション用データを生成する
	/// </summary>
	/// <param name="name"></param>
	/// <param name="defaultAnim"></param>
	/// <returns></returns> 
	private ExAnimSet ConvertExAnime( string name, SSTRData defaultAnim )
	{
		ExAnimSet ret = new ExAnimSet();

		ret.animR = GetUnitAnime( name + "R", false );
		ret.animL = GetUnitAnime( name + "L", false );
		// With no default and no R clip, the base clip is fetched with warningCall true, which
		// skips the IsUnitAnimation check and asks srm directly.
		ret.anim  = GetUnitAnime( name, defaultAnim == null && ret.animR == null );

		// モーション情報が欠けていたらデフォルトに戻す
		if( ret.anim == null && ret.animR == null && ret.animL == null )
			ret.anim = defaultAnim;

		// The set itself is never null here: when no clip exists it carries defaultAnim, which may
		// itself be null.
		return ret;
	}

	/// <summary>
	/// 必殺スキルモーション用データを生成する
	/// </summary>
	/// <param name="name"></param>
	/// <param name="efName"></param>
	/// <param name="makeBase"></param>
	/// <returns></returns>
	private ExAnimSetSkill ConvertExAnimeSkill( string name, string efName, ExAnimSet makeBase )
	{
		ExAnimSetSkill ret = new ExAnimSetSkill();

		ret.anim   = GetUnitAnime( name, false );
		ret.animR  = GetUnitAnime( name + "R", false );
		ret.animL  = GetUnitAnime( name + "L", false );
		ret.ef     = efName;
		ret.make_motion = false;

		// モーション情報が欠けていたらスペシャル情報から生成する
		if( ret.anim == null && ret.animR == null && ret.animL == null ) {
			// No skill clip exists, so each clip of makeBase is cloned. CloneAnimation returns
			// null for a missing source, and make_motion marks the set as generated.
			ret.anim       = CloneAnimation( makeBase.anim );
			ret.animL      = CloneAnimation( makeBase.animL );
			ret.animR      = CloneAnimation( makeBase.animR );
			ret.make_motion = true;

			// 攻撃ヒット用フレーム情報を入れる
			List<SSTRData.UserData> userdata = ret.GetUserDataList();

			SSTRData.UserData add_user       = new SSTRData.UserData();
			// The added event sits at 80 percent of the clip length, for example 1.6 for a 2.0
			// clip. SetUserData then writes the extended list to every clone.
			add_user.time   = ret.GetLength() * 0.8f;
			add_user.data   = "hit";	// アニメーションイベント名は「hit」
			userdata.Add( add_user );
			ret.SetUserData( userdata.ToArray() );

			// Generated sets carry no effect name.
			ret.ef = string.Empty;
		}

		return ret;
	}

	private SSTRData GetUnitAnime( long id, bool warningCall )
	{
		// IdFormat pads to ten digits, so ID 123 becomes "0000000123".
		return GetUnitAnime( id.ToString( IdFormat ), warningCall );
	}

	/// <summary>
	/// ユニットのアニメーションを取得する
	/// </summary>
	/// <param name="idName"></param>
	/// <returns></returns>
	private SSTRData GetUnitAnime( string idName, bool warningCall )
	{
		if( warningCall )
			return srm.GetUnitAnimation( idName );
		
		// Without warningCall, a name that srm does not know yields null instead of a lookup.
		return srm.IsUnitAnimation( idName ) ? srm.GetUnitAnimation( idName ) : null;
	}

	/// <summary>
	/// アニメーションを複製する
	/// </summary>
	/// <param name="sample"></param>
	/// <returns></returns>
	private SSTRData CloneAnimation( SSTRData sample )
	{
		if( !sample )
			return null;

		// Instantiate copies the clip's GameObject. Parenting it here places it under this object,
		// which Start deactivates, and makeDatas keeps it so Refresh can destroy it.
		SSTRData ret = GameObject.Instantiate<SSTRData>( sample );
		ret.transform.parent = this.GetTransform();
		this.makeDatas.Add( ret );

		return ret;
	}

	/// <summary>
	/// LRにも対応したアニメーションのID名を登録する
	/// </summary>
	/// <param name="name"></param>
	private void AddLRAnimation( string name )
	{
		srm.Add_UnitAnimation( name );          // 反転
		srm.Add_UnitAnimation( name + "R" );    // 右
		srm.Add_UnitAnimation( name + "L" );    // 左
	}

	/// <summary>
	/// 指定されたデータを元にロードリスト登録
	/// </summary>
	/// <param name="order"></param>
	public void AddLoadList( OrderInfo order )
	{
		// モック
		string mock_name = order.mock_id.ToString( MockFormat );
		srm.Add_Unit( mock_name );

		// 汎用モック
		srm.Add_UnitTexture( "common" );

		// 汎用モックかどうかで分ける
		if( !srm.IsUniqueUnitList( mock_name ) ) 
			// 汎用モックではない
			srm.Add_UnitTexture( order.sprite_id.ToString( UnderFormat ) );

		// カットインアイコン
		string cut_name = order.cutin_id.ToString( UnderFormat );
		srm.Add_CutIn( cut_name );

		// レアカットインアイコン
		srm.Add_RareCutIn( cut_name );

		// チェインカットインアイコン
		srm.Add_Chain( cut_name );

		// 各種アニメーション
		this.AddLRAnimation( order.mount_id.ToString( IdFormat ) );
		// Each ID is registered in base, R and L form, matching the names that CreateUnit later
		// looks up.
		this.AddLRAnimation( order.stand_id.ToString( IdFormat ) );
		this.AddLRAnimation( order.move_id.ToString( IdFormat ) );
		this.AddLRAnimation( order.attack_id.ToString( IdFormat ) );
		this.AddLRAnimation( order.hit_id.ToString( IdFormat ) );
		this.AddLRAnimation( order.chain_id.ToString( IdFormat ) );
		this.AddLRAnimation( order.stand_exId.ToString( IdFormat ) );
		this.AddLRAnimation( order.stand_sExId.ToString( IdFormat ) );
		this.AddLRAnimation( order.stand_ssExId.ToString( IdFormat ) );

		foreach( long l in order.ex_ids ) {
			// The long is cast to uint before formatting; for IDs from 0 to uint.MaxValue this
			// gives the same name that CreateUnit formats from the long.
			uint i_l = (uint)l;
			this.AddLRAnimation( i_l.ToString( IdFormat ) );
		}

		// 必殺エフェクトを登録
		CacheLoadEx( order );

		// モック固有ギミック登録
		AddLoadGimmickList( order );
	}

	/// <summary>
	/// モック固有ギミック登録
	/// </summary>
	/// <param name="order"></param>
	public void AddLoadGimmickList( OrderInfo order )
	{
		foreach( int id in order.gimmickIds ) {
			srm.Add_Gimmick( id.ToString( EffectSpriteCreate.GimmickFormat ) );
		}
	}

	/// <summary>
	/// 必殺アニメーション情報をロードリストに登録
	/// </summary>
	/// <param name="animation"></param>
	public void AddLoadEx( SpriteUnitController.AnimRef animation )
	{
		if( !animation.useEf )
			return;

		// Six names are registered: ef and efLR, each alone and with an M and a B suffix.
		string left = animation.efLR;

		// 通常の必殺
		this.srm.Add_Effect( animation.ef );			// 初期
		this.srm.Add_Effect( $"{animation.ef}M" );		// 初期
		this.srm.Add_Effect( $"{animation.ef}B" );		// 初期

		this.srm.Add_Effect( left );					// 左
		this.srm.Add_Effect( $"{left}M" );				// 左
		this.srm.Add_Effect( $"{left}B" );				// 左
	}

	/// <summary>
	/// 必殺エフェクトをキャッシュのために読み込んでおく
	/// </summary>
	private void CacheLoadEx( OrderInfo order )
	{
		// 使用される必殺エフェクトは全部読み込んでおく
		string ef_name = null;
		// Each effect ID expands to nine names: the base, R and L forms, each alone or with an M
		// or a B suffix. CacheLoadEx(string) registers only the names that srm reports as
		// existing.
		foreach( uint ef_id in order.ex_efs ) {
			ef_name = ef_id.ToString( UnderFormat );
			CacheLoadEx( ef_name );
			CacheLoadEx( ef_name + "R" );
			CacheLoadEx( ef_name + "L" );
			CacheLoadEx( ef_name + "M" );
			CacheLoadEx( ef_name + "RM" );
			CacheLoadEx( ef_name + "LM" );
			CacheLoadEx( ef_name + "B" );
			CacheLoadEx( ef_name + "RB" );
			CacheLoadEx( ef_name + "LB" );
		}
	}

	/// <summary>
	/// 必殺エフェクトをキャッシュのために読み込んでおく
	/// </summary>
	private void CacheLoadEx( string exName )
	{
		if( srm.IsEffect( exName ) )
			srm.Add_Effect( exName );
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Refresh()
	{
		// 生成したアニメーションを全て削除
		foreach( SSTRData data in makeDatas ) {
			// Clones already destroyed elsewhere convert to false and are skipped; the list is
			// emptied either way.
			if( data )
				GameObject.Destroy( data.gameObject );
		}
		makeDatas.Clear();
	}

	private void OnDestroy()
	{
		// Drops the cached manager reference so srm would fetch the singleton again.
		this._srm = null;
	}
}

/*
 * Parses text commands stored as user data in sprite animations and turns them into hits, sounds,
 * shakes, pauses and callbacks on the objects involved. GetUserDataDetail scans an animation's
 * user data once. It records a shifted time for each hit-type command, counts cutin and blow
 * commands, and caches the result per animation until ResetUserDataDetail or Reset clears it. At
 * run time SetUserTextCall splits a string into ';'-separated commands whose parameters are
 * separated by line breaks, and CallCommand dispatches each one by its lowercased first word. The
 * Setting methods then act on the caller and its getTargets through ICallObject, or on the static
 * UserDataCallback installed by SetUserDataCallback; without that callback, the voice, se, stop
 * and shake commands and the hit effect do nothing.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スプライト設定をアニメーションとキャラクタから受け取り
/// 実際にアニメーションやエフェクトを変化させる
/// </summary>
public static class SpriteUserSettingManager
{
	////////////////////////////////////////////////////////////////////////////////
	//コンスト
	////////////////////////////////////////
	//ヒットの種類
	public enum HitType : int
	{
		Common	 = 0,	//通常
		Hit	= 1,	//打撃
		Slash	= 2,	//斬激
		RareHit = 3,	//レア打撃
		RareSlash	= 4,	//レア斬激

		Max,
	}

	class SettingData
	{
		public string effectName;
		public string nodeName;
		public string callerNode;
	}

	////////////////////////////////////////////////////////////////////////////////
	//エフェクト名テーブル
	////////////////////////////////////////
	public static readonly string[] cHitEfNames = new string[]{
		"sys_0088_ren_effect",
		"sys_0020_hit_dageki",
		"sys_0021_hit_zangeki",
		"sys_0022_hit_rare_dageki",
		"sys_0023_hit_rare_zangeki",
	};

	/// <summary>
	/// Seconds per frame at 60 fps, used to turn frame counts into seconds; for example, 30 frames
	/// become 0.5 s.
	/// </summary>
	const float FpsInv = 1f / 60f;

	////////////////////////////////////////////////////////////////////////////////
	//ユーザデータの詳細
	////////////////////////////////////////
	public class UserDataDetail
	{
		SSTRData anim = null;	//アニメーション参照
		/// <summary>
		/// Hit times in seconds, each already shifted two frames later than its user data key, in
		/// user data order.
		/// </summary>
		public List<float> hits = new List<float>();	//ヒットするタイミング
		public int cutinCount = 0;	//カットイン回数
		public int blowCount = 0;	//吹っ飛びカウント

		//コンストラクタ
		public UserDataDetail(SSTRData anim)
		{
			this.anim = anim;
		}
		//解放
		public void Free()
		{
			this.anim = null;
		}

		//指定ラベルでのヒット回数を取得
		public int GetLabelHitCount(string startLabel, string endLabel)
		{
			// A negative label time means the label was not found, so the range falls back to the
			// start or the full length of the animation.
			float start = anim.GetLabelTime(startLabel);
			float startTime = (0f <= start) ? start : 0f;
			float end = anim.GetLabelTime(endLabel);
			float endTime = (0f <= end) ? end : anim.length;

			int ret = 0;
			// The start is exclusive and the end inclusive: with hits at 0.5 and 1.0 and a start
			// label at 0.5, only 1.0 is counted.
			for(int i = this.hits.Count - 1; 0 <= i; i--){
				if(startTime < this.hits[i] && this.hits[i] <= endTime){
					++ret;
				}
			}
			return ret;
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	//キャッシュ
	////////////////////////////////////////
	static Dictionary<SSTRData, UserDataDetail> cacheDetails = new Dictionary<SSTRData, UserDataDetail>();

	//コールバック
	static UserDataCallback callbacks = null;

	//ユーザデータの詳細を取得
	public static UserDataDetail GetUserDataDetail(SSTRData animation)
	{
		if(animation == null){
			return null;	
		}
		// Results are cached by animation reference, so later calls for the same animation return
		// the same object without parsing again.
		if(cacheDetails.ContainsKey(animation)){
			return cacheDetails[animation];	
		}

		UserDataDetail detail = new UserDataDetail(animation);
		foreach(SSTRData.UserData userData in animation.userdata){
			string data = userData.data;
			if(string.IsNullOrEmpty(data)){
				continue;	
			}
			// Uses the same ';' and line-break splitting as SetUserTextCall, so one key can hold
			// several commands, each with line-separated parameters.
			string[] contexts = data.Split(delimMulti, System.StringSplitOptions.RemoveEmptyEntries);
			foreach(string text in contexts){
				Queue<string> queParam = new Queue<string>(text.Split(delim, System.StringSplitOptions.RemoveEmptyEntries));
				if(queParam.Count == 0){
					continue;
				}

				// Only the command word matters here, and matching ignores case. voice, change and
				// unknown words add nothing; any parameters are ignored.
				string head = queParam.Dequeue().ToLower();
				switch(head){
				//各打撃
				case "hit":
					// Each hit is stored two frames after its key: a key at 1.0 s is stored as
					// about 1.0333 s.
					detail.hits.Add(userData.time + FpsInv * 2f);
					break;
				case "slash"	: detail.hits.Add(userData.time + FpsInv * 2f); break;
				case "stick" 	: detail.hits.Add(userData.time + FpsInv * 2f); break;
				case "stomp" 	: detail.hits.Add(userData.time + FpsInv * 2f); break;
				case "voice" : break;
				//カットイン
				case "cutin":
					++detail.cutinCount;
					break;
				case "blow":
					++detail.blowCount;
					break;
				case "change": break;
				}
			}
		}

		cacheDetails.Add(animation, detail);
		return detail;
	}

	//ユーザデータの詳細をリセット
	public static void ResetUserDataDetail()
	{
		// Each detail drops its animation reference before the cache is emptied, so a detail still
		// held elsewhere can no longer answer GetLabelHitCount.
		foreach(UserDataDetail detail in cacheDetails.Values){
			detail.Free();	
		}
		cacheDetails.Clear();
	}
	//コールバックを設定
	public static void SetUserDataCallback(UserDataCallback value)
	{
		// Stores the reference as given, so Reset later clears the delegate fields on this same
		// object.
		callbacks = value;
	}

	//ひとまとめにリセット
	public static void Reset()
	{
		// Clears the cache, then nulls every delegate on the installed callback object before
		// dropping it, so a caller that still holds the object also sees empty fields.
		ResetUserDataDetail();
		if(callbacks != null){
			callbacks.hit = null;
			callbacks.voice = null;
			callbacks.se = null;
			callbacks.stop = null;
			callbacks.shake = null;
			callbacks.shakeVertical = null;
			callbacks.shakeHorizon = null;
		}
		callbacks = null;
	}

	////////////////////////////////////////////////////////////////////////////////
	//コマンド実行
	////////////////////////////////////////
	//デリミタ
	static readonly char[] delimMulti = new char[]{ ';' };
	/// <summary>
	/// Parameters within one command are separated by CR or LF, and empty pieces are dropped, so
	/// CRLF works like a single break.
	/// </summary>
	static readonly char[] delim = new char[]{ '\n', '\r' };
	
	//外部から呼ばれるコマンド列受け取り用
	public static void SetUserTextCall(string text, ICallObject caller)
	{
		// text must not be null. The commands run in order, and a command with no words is
		// skipped.
		string[] contexts = text.Split(delimMulti, System.StringSplitOptions.RemoveEmptyEntries);
		foreach(string command in contexts){
			CallCommand(command, caller);
		}
	}

	//コマンドの実行
	static void CallCommand(string command, ICallObject caller)
	{
		Queue<string> queParam = new Queue<string>(command.Split(delim, System.StringSplitOptions.RemoveEmptyEntries));
		if(queParam.Count == 0){
			return;	
		}

		// The first word picks the handler, ignoring case. The remaining words are passed on in
		// their original case, and unknown words do nothing.
		string head = queParam.Dequeue();
		switch(head.ToLower()){
		//未指定
		case ""	: break;
		case "\n"	: break;
		case "\r"	: break;

		//鳴く
		case "voice":
			SettingVoice(queParam.ToArray(), caller);
			break;

		//SEを鳴らす
		case "se":
			SettingSE(queParam.ToArray(), caller);
			break;

		//硬い衝撃
		case "hit":
			SettingHit(queParam.ToArray(), caller);
			break;

		//柔らか衝撃
		case "slash":
			SettingSlash(queParam.ToArray(), caller);
			break;
		//刺突
		case "stick":
			SettingStick(queParam.ToArray(), caller);
			break;

		//踏みとどまる衝撃
		case "stomp":
			SettingStomp(queParam.ToArray(), caller);
			break;

		//一瞬止まる
		case "stop":
			SettingStop(queParam.ToArray(), caller);
			break;

		//揺らす
		case "shake":
			SettingShake(queParam.ToArray(), caller);
			break;

		//カットインの準備
		case "cutin":
			SettingCutIn(caller);
			break;

		//吹っ飛ばしの仕込み
		case "blow":
			SettingBlow(caller);
			break;

		//絵柄を変更
		case "change":
			SettingChange(caller);
			break;

		case "hide":
			SettingShow(false, false, caller);
			break;

		case "show":
			SettingShow(true, false, caller);
			break;

		case "bosshide":
			SettingShow(false, true, caller);
			break;

		case "bossshow":
			SettingShow(true, true, caller);
			break;

		case "sumi":
			SettingSumi(queParam.ToArray(), caller);
			break;

		case "boss":
			SettingBoss(queParam.ToArray(), caller);
			break;

		//攻撃対象に紐づく
		case "attach":
			SettingAttach(true, caller);
			break;

		//紐付き解除
		case "detach":
			SettingAttach(false, caller);
			break;

		//反転フラグを入れ替える
		case "reverse":
			SettingReverse(caller);
			break;

		//攻撃対象に個別で打撃を入れる
		case "hitplay":
			SettingHitPlay(queParam.ToArray(), caller);
			break;
		}
	}

	////////////////////////////////////////
	//命令の解析と準備
	////////////////////////////////////////
	//打撃ヒット
	static void SettingHit(string[] bodys, ICallObject caller)
	{
		// Hit and stomp share the blunt hit types, while slash and stick share the slashing types;
		// only the sound name differs, and isRare picks the rare variant.
		SettingDmg(
			bodys
			, caller
			, "SE_27_hit_dageki_1"
			, caller.isRare()
				? HitType.RareHit
				: HitType.Hit);

	}
	//斬撃ヒット
	static void SettingSlash(string[] bodys, ICallObject caller)
	{
		SettingDmg(
			bodys
			, caller
			, "SE_26_hit_zangeki"
			, caller.isRare()
				? HitType.RareSlash
				: HitType.Slash);
	}

	//踏みつけヒット
	static void SettingStomp(string[] bodys, ICallObject caller)
	{
		SettingDmg(
			bodys
			, caller
			, "SE_29_hit_dageki_3"
			, caller.isRare()
				? HitType.RareHit
				: HitType.Hit);
	}

	//刺突
	static void SettingStick(string[] bodys, ICallObject caller)
	{
		SettingDmg(
			bodys
			, caller
			, "SE_24_kunai_hit"
			, caller.isRare()
				? HitType.RareSlash
				: HitType.Slash);
	}

	//攻撃対象がいればダメージを入れる
	static void SettingDmg(string[] bodys, ICallObject caller, string se, HitType hitType)
	{
		// The optional first parameter is an end label that is passed to every target. Without it,
		// the targets receive an empty string.
		if(caller.getTargets == null){
			return;
		}

		bool isHit = false;
		string endLabel = (0 < bodys.Length) ? bodys[0] : string.Empty;
		bool lastHit = caller.isLastHit();
		// A SpriteUnitController caller reports its owner to each target through HitCallBack. Any
		// other caller uses HitMotionCallBack without an attacker.
		if(caller is SpriteUnitController){
			//キャラの場合、その親を取る
			SpriteUnitController spriteUnit = caller as SpriteUnitController;

			if(caller.getTargets != null){
				for(int i = caller.getTargets.Length - 1; 0 <= i; --i){
					// The |= operator does not short-circuit, so every target is notified even
					// after one has reported a hit.
					isHit |= caller.getTargets[i].HitCallBack(spriteUnit.owner, hitType, endLabel, lastHit);
				}
			}
		}else{
			if(caller.getTargets != null){
				for(int i = caller.getTargets.Length - 1; 0 <= i; --i){
					isHit |= caller.getTargets[i].HitMotionCallBack(hitType, endLabel, lastHit);
				}
			}
		}

		if(callbacks == null){
			return;
		}

		//エフェクト実行
		if(isHit){
			// The hit sound plays at most once per command, and only when at least one target
			// reported a hit.
			callbacks.hit(se);
		}
	}
	//ヒット再生
	static void SettingHitPlay(string[] bodys, ICallObject caller)
	{
		if(caller.getTargets == null){
			return;
		}
		int length = bodys.Length;
		string endLabel = (0 < length) ? bodys[0] : string.Empty;
		float startTime;
		// Parameters are endLabel, startTime and stopTime, in that order. A missing or unparsable
		// time becomes 0.
		if(!float.TryParse((1 < length) ? bodys[1] : "0", out startTime)){
			startTime = 0f;
		}
		float stopTime;
		if(!float.TryParse((2 < length) ? bodys[2] : "0", out stopTime)){
			stopTime = 0f;
		}

		if(caller.getTargets != null){
			for(int i = caller.getTargets.Length - 1; 0 <= i; --i){
				caller.getTargets[i].HitPlayCallBack(endLabel, startTime, stopTime);
			}
		}
	}

	//ボイス
	static void SettingVoice(string[] bodys, ICallObject caller)
	{
		if(callbacks == null){
			return;
		}

		// The command's parameters are ignored; the voice comes from the caller, and "0" or empty
		// means no voice.
		string voice = caller.getVoice;
		if(string.IsNullOrEmpty(voice) || voice == "0"){
			return;
		}
		callbacks.voice(voice);
	}
	//SE
	static void SettingSE(string[] bodys, ICallObject caller)
	{
		if(callbacks == null){
			return;
		}
		// Only the first parameter is used, as the sound name; a se command without one is
		// ignored.
		if(bodys.Length == 0){
			return;
		}
		callbacks.se(bodys[0]);
	}

	//揺らす
	static void SettingShake(string[] bodys, ICallObject caller)
	{
		if(callbacks == null){
			return;
		}

		// Parameters are start, stop, a frame count converted to seconds, and a direction. A
		// missing or unparsable number becomes 0.
		int length = bodys.Length;
		float startTime;
		if(!float.TryParse((0 < length) ? bodys[0] : "0", out startTime)){
			startTime = 0f;
		}
		float stopTime;
		if(!float.TryParse((1 < length) ? bodys[1] : "0", out stopTime)){
			stopTime = 0f;
		}
		int frame;
		if(!int.TryParse((2 < length) ? bodys[2] : "0", out frame)){
			frame = 0;
		}
		// "up" selects the vertical shake and "right" the horizontal one. Any other word, or no
		// word, uses the general shake.
		string wave = (3 < length) ? bodys[3].ToLower() : string.Empty;
		switch(wave){
		case "up"	:
			callbacks.shakeVertical(startTime, stopTime, frame * FpsInv);
			break;
		case "right" :
			callbacks.shakeHorizon(startTime, stopTime, frame * FpsInv);
			break;
		default :
			callbacks.shake(startTime, stopTime, frame * FpsInv);
			break;
		}
	}

	//一時停止
	static void SettingStop(string[] bodys, ICallObject caller)
	{
		if(callbacks == null){
			return;
		}

		int frame;
		if(!int.TryParse((0 < bodys.Length) ? bodys[0] : "0", out frame)){
			frame = 0;
		}
		// The frame count becomes seconds: 6 frames give 0.1 s.
		callbacks.stop(frame * FpsInv);
	}

	//カットイン接続
	static void SettingCutIn(ICallObject caller)
	{
		caller.CutInCallBack();
	}

	//吹っ飛ばし接続
	static void SettingBlow(ICallObject caller)
	{
		if(caller.getTargets == null){
			return;
		}

		// Every target is told to prepare its blow, whether or not a hit was registered.
		for(int i = caller.getTargets.Length - 1; 0 <= i; --i){
			caller.getTargets[i].BlowCallBack();
		}
	}

	//差し替え
	static void SettingChange(ICallObject caller)
	{
		//キャラ独自処理
		if((caller is SpriteUnitController) == false){
			return;	
		}
		SpriteUnitController unit = caller as SpriteUnitController;

		// Only SpriteUnitController callers are handled. The owner transforms first, then the node
		// is switched and applied.
		if(unit.owner != null){
			unit.owner.CallTransform();	
		}

		//実際の表示切替
		unit.ChangeNode(true);
		unit.SetNode();
	}

	//オブジェクトを表示・非表示を変更
	static void SettingShow(bool show, bool isTargetBoss, ICallObject caller)
	{
		//非表示だったならボスの側だけ非表示にする
		if(isTargetBoss && show == false){
			// bosshide acts on the caller itself and leaves the targets alone. bossshow instead
			// enables the boss side of each target.
			caller.BossEnable(show);	
			return;
		}

		//ターゲットに適用する
		if(caller.getTargets == null){
			return;	
		}

		for(int i = caller.getTargets.Length - 1; 0 <= i; --i){
			if(isTargetBoss){
				caller.getTargets[i].BossEnable(show);	
			}else{
				caller.getTargets[i].show = show;
			}
		}
	}

	//紐付き設定
	static void SettingAttach(bool attach, ICallObject caller)
	{
		// Attaching needs a SpriteUnitController caller, which becomes the parent. Targets of any
		// other type are skipped; detach passes null.
		if((caller is SpriteUnitController) == false){
			return;
		}

		SpriteUnitController parent = caller as SpriteUnitController;

		//ターゲットに適用する
		if(caller.getTargets == null){
			return;	
		}
		for(int i = caller.getTargets.Length - 1; 0 <= i; --i){
			ICallObject target = caller.getTargets[i];
			if((target is SpriteUnitController) == false){
				continue;	
			}
			(target as SpriteUnitController).SetAttach(attach ? parent : null);
		}
	}

	//反転
	static void SettingReverse(ICallObject caller)
	{
		if(caller.getTargets == null){
			return;
		}

		for(int i = caller.getTargets.Length - 1; 0 <= i; --i){
			ICallObject target = caller.getTargets[i];
			// Each target's flag is toggled, so issuing the command twice restores the original
			// state.
			target.SetReverse(!target.GetReverse());
		}
	}

	//パース
	static int ParseInt(string[] bodys, int index)
	{
		// A missing index gives 0, but a present non-numeric entry throws FormatException, unlike
		// the TryParse handling of stop and shake.
		return bodys.Length <= index ? 0 : int.Parse(bodys[index]);
	}
	static float ParseFloat(string[] bodys, int index)
	{
		return bodys.Length <= index ? 0f : float.Parse(bodys[index]);
	}
	static string ParseString(string[] bodys, int index)
	{
		// Returned strings are lowercased, which also applies to the boss animation labels.
		return bodys.Length <= index ? string.Empty : bodys[index].ToLower();
	}
	static Color ParseColor(string[] bodys, int index)
	{
		if(bodys.Length > index){
			// Reads a hex ARGB value. "80FF0000" gives alpha about 0.5 with pure red, while a
			// six-digit value such as "FF0000" leaves alpha at 0.
			int number = System.Convert.ToInt32(bodys[index], 16);
			// The int is widened to long by the uint mask, so a value with the top bit set, such
			// as "FF000000", still yields 255 for alpha.
			float a = ((number & 0xff000000) >> 24) / 255f;
			float r = ((number & 0x00ff0000) >> 16) / 255f;
			float g = ((number & 0x0000ff00) >> 8) / 255f;
			float b = ((number & 0x000000ff) >> 0) / 255f;
			// The channels are passed to Color in red, green, blue, alpha order.
			return new Color(r, g, b, a);
		}else{			
			return Color.white;	
		}
	}

	//汚し表現
	public class SumiData
	{
		public SumiCommand command = SumiCommand.BlurOn;
		public int textureNo = 0;
		public Color color = Color.white;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public int splashMin = 0;
		public int splashMax = 1;
		public float lengthMin = 100f;
		public float lengthMax = 200f;
	}

	//コマンド
	public enum SumiCommand
	{
		BlurOn,
		BlurOff,

		DamageSplash,
	}

	//データの取得
	static SumiData GetSumiData(string[] bodys)
	{
		// A missing or unknown first word leaves the default BlurOn with default fields, so
		// SettingSumi still sends a blur-on request.
		SumiData sumi = new SumiData();

		//指示解析
		string command = ParseString(bodys, 0);
		switch(command){
		//ブラーのオン
		case "blur_on":
			sumi.command = SumiCommand.BlurOn;
			// Missing trailing entries become 0 or white rather than the class defaults; for
			// example, startWidth becomes 0, not 1. blur_on leaves lengthMin and lengthMax at 100
			// and 200.
			sumi.textureNo = ParseInt(bodys, 1);
			sumi.color = ParseColor(bodys, 2);
			sumi.startWidth = ParseFloat(bodys, 3);
			sumi.endWidth = ParseFloat(bodys, 4);
			sumi.splashMin = ParseInt(bodys, 5);
			sumi.splashMax = ParseInt(bodys, 6);
			break;
		//ブラーのオフ
		case "blur_off":
			sumi.command = SumiCommand.BlurOff;
			break;

		//各ヒットの結果に合わせたダメージ
		case "damage_splash":
			sumi.command = SumiCommand.DamageSplash;
			sumi.textureNo = ParseInt(bodys, 1);
			sumi.color = ParseColor(bodys, 2);
			sumi.startWidth = ParseFloat(bodys, 3);
			sumi.endWidth = ParseFloat(bodys, 4);
			sumi.splashMin = ParseInt(bodys, 5);
			sumi.splashMax = ParseInt(bodys, 6);
			// Only damage_splash reads the length range, from the eighth and ninth parameters.
			sumi.lengthMin = ParseFloat(bodys, 7);
			sumi.lengthMax = ParseFloat(bodys, 8);
			break;
		}
		
		return sumi;
	}

	//-update 滲み表現
	static void SettingSumi(string[] bodys, ICallObject caller)
	{
		// The blur-off callback takes no data, so only the command word of blur_off is used.
		SumiData sumi = GetSumiData(bodys);

		//汚し表現
		switch(sumi.command){
		case SumiCommand.BlurOn:
			SettingSumiBlurOn(sumi, caller);
			break;
		case SumiCommand.BlurOff:
			SettingSumiBlurOff(sumi, caller);
			break;
		case SumiCommand.DamageSplash:
			SettingSumiDamageSplash(sumi, caller);
			break;
		}
	}
	//-update ブラー1
	static void SettingSumiBlurOn(SumiData sumiData, ICallObject caller)
	{
		caller.SumiBlurOnCallback(sumiData);
	}
	//-update ブラー2
	static void SettingSumiBlurOff(SumiData sumiData, ICallObject caller)
	{
		caller.SumiBlurOffCallback();
	}
	//-update ダメージ
	static void SettingSumiDamageSplash(SumiData sumiData, ICallObject caller)
	{
		caller.SumiDamageSplashCallerCallback(sumiData);
	}

	//-update ボス
	public enum BossCommand
	{
		Anim,
	}
	//-update ボスデータ
	public class BossData
	{
		public BossCommand command = BossCommand.Anim;
		public string startLabel = string.Empty;
		public string endLabel = string.Empty;
	}
	static BossData GetBossData(string[] bodys)
	{
		// Anim is the only command, so an unknown or missing word still starts a boss animation,
		// with empty labels.
		BossData bossData = new BossData();

		//指示解析
		string command = ParseString(bodys, 0);
		switch(command){
		//ボスのアニメ
		case "anim":
			bossData.command = BossCommand.Anim;
			bossData.startLabel = ParseString(bodys, 1);
			bossData.endLabel = ParseString(bodys, 2);
			break;
		}
		
		return bossData;
	}
	static void SettingBoss(string[] bodys, ICallObject caller)
	{
		BossData bossData = GetBossData(bodys);

		//指示に合わせて命令を実行
		switch(bossData.command){
		//ボスのアニメ開始
		case BossCommand.Anim:
			SettingBossAnim(bossData, caller);
			break;
		}
	}
	//-update ボスのアニメ
	static void SettingBossAnim(BossData bossData, ICallObject caller)
	{
		//ボスのアニメーション開始
		caller.BossAnimationCallback(bossData);
	}

	////////////////////////////////////////////////////////////////////////////////
	//抽象型
	////////////////////////////////////////
	//-update コールバック
	public class UserDataCallback
	{
		/// <summary>
		/// The hit callback receives the sound name chosen by the hit command.
		/// </summary>
		public System.Action<string>	hit 	= null;	
		public System.Action<string>	voice 	= null;	
		public System.Action<string>	se 		= null;	
		public System.Action<float> 	stop 	= null;	
		/// <summary>
		/// Shake callbacks receive start, stop and a duration in seconds. The vertical and
		/// horizontal variants take the same arguments.
		/// </summary>
		public System.Action<float, float, float>	shake 	= null;	
		public System.Action<float, float, float>	shakeVertical 	= null;	
		public System.Action<float, float, float>	shakeHorizon 	= null;	
	}
	public interface ICallObject
	{
		/// <summary>
		/// The objects that commands from this caller act on. Null makes target-based commands
		/// return without effect.
		/// </summary>
		ICallObject[] getTargets{ get; }
		bool 	show{ get; set; }
		string 	getVoice{ get; }
		bool	isRare();
		bool	isLastHit();
		void SetReverse(bool reverse);
		bool GetReverse();

		void CutInCallBack();
		void BlowCallBack();
		void HitPlayCallBack(string endLabel, float startTime, float stopTime);
		/// <summary>
		/// Receives the attacking character and reports whether the hit landed. Only SettingDmg
		/// calls it, and only for SpriteUnitController callers.
		/// </summary>
		bool HitCallBack(CharacterUnit caller, HitType hitType, string endLabel, bool lastHit);
		bool HitMotionCallBack(HitType hitType, string endLabel, bool lastHit);	//汚し専用コール
		
		//汚し
		void SumiBlurOnCallback(SumiData sumiData);
		void SumiBlurOffCallback();
		void SumiDamageSplashCallerCallback(SumiData sumiData);
		
		//ボス
		void BossAnimationCallback(BossData bossData);	//ボス用

		void BossEnable(bool enable);
	}
}

/*
 * Downloads the banner and home background images listed in the startup data and skips any image
 * already held in ExternalData's caches. CreateRequests turns the chosen banner types into pairs
 * of a URL and a store closure. Download fetches them one at a time in a coroutine, stores each
 * success through its closure and collects the failures. It then runs the success or error
 * callback saved by LoadHomeBanners. RetryDownload re-runs only the collected failures with those
 * same callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> バナー画像のダウンロード (startUpData のバナー・背景を種類ごとのキャッシュへ) </summary>
public class BannerDownloader : SingleObject< BannerDownloader >
{
	/// <summary> 1枚のダウンロード (URL と保存先) </summary>
	private class Request
	{
		public string url;
		/// <summary>
		/// Closure that stores the fetched bytes under the right cache and key; it is built in
		/// CreateRequests.
		/// </summary>
		public Action< byte[] > deploy;
	}

	/// <summary> ホームで使うバナーの種類 </summary>
	private static readonly GameConfig.BannerType[] homeBannerTypes = {
		GameConfig.BannerType.Home,
		GameConfig.BannerType.EventMission,
		GameConfig.BannerType.TowerMission,
		GameConfig.BannerType.League,
		GameConfig.BannerType.GashaBanner,
		GameConfig.BannerType.GashaTopBanner,
		GameConfig.BannerType.RtPvPChamp,
		GameConfig.BannerType.NekoBaaLimited,
		GameConfig.BannerType.HomeBg,
	};

	/// <summary> 今回のダウンロード数 </summary>
	public int maxCount { get; private set; }
	/// <summary> 残りのダウンロード数 </summary>
	public int remainCount { get; private set; }

	/// <summary>
	/// Requests that failed in the latest Download; RetryDownload takes this list over.
	/// </summary>
	private List< Request > failed = new List< Request >();
	private Action successCallback;
	private Action errorCallback;

	private ExternalData ed { get { return SingleObject< ExternalData >.instance; } }
	private NetworkManager nm { get { return SingleObject< NetworkManager >.instance; } }

	/// <summary> タイトルのバナー </summary>
	public void LoadAllTitleBanners( Action _success, Action _error )
	{
		LoadHomeBanners( _success, _error, GameConfig.BannerType.Title );
	}

	/// <summary> ホームのバナーの未キャッシュ数 </summary>
	public int GetAllHomeBannerCount()
	{
		// Builds the requests only to count them; nothing is downloaded.
		return CreateRequests( homeBannerTypes ).Count;
	}

	/// <summary> ホームのバナー全部 </summary>
	public void LoadAllHomeBanners( Action _success, Action _error )
	{
		LoadHomeBanners( _success, _error, homeBannerTypes );
	}

	/// <summary> 指定種類の未キャッシュのバナーを落とす。全部成功で _success、1つでも失敗で _error </summary>
	public void LoadHomeBanners( Action _success, Action _error, params GameConfig.BannerType[] _types )
	{
		successCallback = _success;
		errorCallback = _error;
		// A fresh list, so failures from an earlier load are not carried into this one.
		failed = new List< Request >();
		StartCoroutine( Download( CreateRequests( _types ), 0f ) );
	}

	/// <summary> 失敗した分をやり直す </summary>
	public void RetryDownload( float _delay )
	{
		List< Request > requests = failed;
		// The list is swapped out before the retry starts, so this retry's failures go into a new
		// list rather than the one being iterated.
		failed = new List< Request >();
		StartCoroutine( Download( requests, _delay ) );
	}

	private IEnumerator Download( List< Request > _requests, float _delay )
	{
		// Counts are reset on every run, and remainCount drops after each request whether it
		// succeeds or fails: for example, 3 requests with 1 failure end with remainCount 0 and
		// failed.Count 1.
		maxCount = _requests.Count;
		remainCount = _requests.Count;
		if( _delay > 0f ){ yield return new WaitForSeconds( _delay ); }
		foreach( Request request in _requests )
		{
			WWW www = new WWW( request.url );
			yield return www;
			if( string.IsNullOrEmpty( www.error ) ){ request.deploy( www.bytes ); }
			else { failed.Add( request ); }
			remainCount--;
		}
		// With no requests and no delay the coroutine never yields, so the success callback runs
		// inside the StartCoroutine call itself.
		Action callback = ( failed.Count == 0 ) ? successCallback : errorCallback;
		if( callback != null ){ callback(); }
	}

	/// <summary> 種類ごとに、未キャッシュのバナーの保存先を作る </summary>
	private List< Request > CreateRequests( GameConfig.BannerType[] _types )
	{
		List< Request > requests = new List< Request >();
		foreach( GameConfig.BannerType type in _types )
		{
			if( type == GameConfig.BannerType.HomeBg )
			{
				foreach( Net.BackgroundData bg in nm.startUpData.m_background.Values )
				{
					uint key = bg.background_id;
					// The key is copied into a loop-body local, so each closure caches its image
					// under its own background id.
					if( !ed.homeBgs.IsCache( key ) ){ requests.Add( new Request { url = bg.background_img_url, deploy = bytes => ed.homeBgs.Cache( key, Vector2.zero, bytes ) } ); }
				}
				continue;
			}
			foreach( Net.BannerData banner in nm.startUpData.m_banner.Values )
			{
				// banner_division is compared with the enum's integer value, so a banner is picked
				// only for the type whose number it carries.
				if( banner.banner_division != (int)type ){ continue; }
				uint id = banner.banner_id;
				string popup = banner.popup;
				switch( type )
				{
					// Event, tower and league images are cached by the popup string, all others by
					// banner_id.
					case GameConfig.BannerType.EventMission:
						if( !ed.eventMissionBanners.IsCache( popup ) ){ requests.Add( new Request { url = banner.banner_img_url, deploy = bytes => ed.eventMissionBanners.Cache( popup, Vector2.zero, bytes ) } ); }
						break;
					case GameConfig.BannerType.TowerMission:
						if( !ed.towerMissionBanners.IsCache( popup ) ){ requests.Add( new Request { url = banner.banner_img_url, deploy = bytes => ed.towerMissionBanners.Cache( popup, Vector2.zero, bytes ) } ); }
						break;
					case GameConfig.BannerType.League:
					// League and RtPvPChamp banners share the league cache.
					case GameConfig.BannerType.RtPvPChamp:
						if( !ed.leagueBanners.IsCache( popup ) ){ requests.Add( new Request { url = banner.banner_img_url, deploy = bytes => ed.leagueBanners.Cache( popup, Vector2.zero, bytes ) } ); }
						break;
					case GameConfig.BannerType.NekoBaaLimited:
						if( !ed.nekoBaaLimitedBanners.IsCache( id ) ){ requests.Add( new Request { url = banner.banner_img_url, deploy = bytes => ed.nekoBaaLimitedBanners.Cache( id, Vector2.zero, bytes ) } ); }
						break;
					// Title, Home, GashaBanner and GashaTopBanner land here, in ed.banners keyed
					// by banner_id.
					default:
						if( !ed.banners.IsCache( id ) ){ requests.Add( new Request { url = banner.banner_img_url, deploy = bytes => ed.banners.Cache( id, Vector2.zero, bytes ) } ); }
						break;
				}
			}
		}
		return requests;
	}
}

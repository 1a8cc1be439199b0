/*
 * Wraps Unity's WWW requests in coroutines that run on this component and report the outcome
 * through success and failure callbacks. GET, GETHSC, POST, ReAuth and Retry each build a request
 * and hand it to a WaitFor coroutine. That coroutine first runs CheckTimeOut, then checks the WWW
 * error, sets the shared IsFailed flag, calls one callback and disposes the request. POST stores
 * its arguments in cacheConnectData so that Retry can later resend them with a session. Static
 * helpers encrypt outgoing values, decrypt and deserialize responses, convert loosely typed
 * dictionary entries to typed values, and derive CRC32 keys from parameter sets.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


/// <summary>
/// 通信用クラス
/// </summary>
public class HttpConnect : SingleObject<HttpConnect> {

    /// <summary>
    /// GetHttpStatusCode returns this when the STATUS header is missing or has no numeric token.
    /// </summary>
    private static readonly int ERROR_HTTP_STATUS_CODE = -1;
    private static readonly string RES_HEADER_NAME_STATUS_CODE = "STATUS";

    public const bool NO_ENCRYPT_PARAM  = false;
    public const bool USE_ENCRYPT_PARAM = true;

    /// <summary>
    /// Seconds of Time.time that CheckTimeOut waits; Time.time is scaled game time, so this limit
    /// stretches or stops with Time.timeScale.
    /// </summary>
    public const float REQUEST_TIME_OUT = 30.0f;

    [HideInInspector]
    public bool isTimeOut = false;

	//--------------

	public const string HEADER_CONTENT_TYPE = "Content-Type";
	public const string HEADER_CONTENT_LENGTH = "Content-Length";
	public const string HEADER_CONTENT_ENCODING = "Content-Encoding";
	public const string HEADER_X_STATUS_CODE = "X-Status-Code";

	/// <summary>
	/// 通信失敗したらここに記録して一回だけリトライできる
	/// </summary>
	public PostParam cacheConnectData = null;	

	//---------------

	private bool isFailed;
	/// <summary>
	/// Only one flag serves every request, so it shows the outcome of whichever WaitFor coroutine
	/// last reached a verdict, not of any particular call.
	/// </summary>
	public bool IsFailed {
		get {return this.isFailed;}
		private set {this.isFailed = value;}
	}

	protected void Awake() {
	}

	/// <summary>
	/// Returns the WWW at once while the coroutine runs; _succeed receives the UTF-8 body text.
	/// </summary>
	public WWW GET( string _url, System.Action<string> _succeed, System.Action<string> _failed) {
		WWW reqeust = new WWW(_url);
		StartCoroutine( this.WaitForRequest(reqeust, _succeed, _failed) );
		
		return reqeust;
	}

	/// <summary>
	/// Reports only the numeric status, e.g. a STATUS value of "HTTP/1.1 200 OK" gives 200. If the
	/// response lacks a STATUS header, the header lookup returns null and _failed receives the
	/// exception text instead.
	/// </summary>
	public WWW GETHSC( string _url, System.Action<int> _succeed, System.Action<string> _failed) {
		WWW reqeust = new WWW(_url);
		StartCoroutine( this.WaitForRequestResponse(reqeust, (headers) => {
			if( headers != null )
			{
				_succeed( GetHttpStatusCode(headers) );
			}
			else
			{
				_failed( new NullReferenceException("Http Response Headers KeyParam 'STATUS' is null" ).ToString() );
			}
		} , _failed) );

		
		return reqeust;
	}

	private int GetHttpStatusCode(Dictionary<string, string> headers)
	{
		if( !headers.ContainsKey(RES_HEADER_NAME_STATUS_CODE) )
		{
			return ERROR_HTTP_STATUS_CODE;
		}

		// Takes the first space-separated token that parses as an int: "HTTP/1.1" fails to parse
		// and "200" succeeds.
		string[] items = headers[RES_HEADER_NAME_STATUS_CODE].Split(' ');
		int httpStatusCode = 0;
		for(int i = 0; i < items.Length; i++)
		{
			if( int.TryParse(items[i], out httpStatusCode) ) return httpStatusCode;
		}

		return ERROR_HTTP_STATUS_CODE;
	}

	/// <summary>
	/// Overwrites any earlier cached request, so Retry always replays the most recent POST.
	/// </summary>
	public void POST( string _url, Dictionary<string, string> _headers, object _requestBodyData, System.Action<string> _succeed, System.Action<string> _failed)
	{
		this.cacheConnectData = new PostParam(_url, _headers, _requestBodyData, _succeed, _failed);

		WWW request = this.cacheConnectData.CreateWWW();
		StartCoroutine( this.WaitForRequest(request, _succeed, _failed) );
	}

	/// <summary>
	/// The serialized body is encrypted before sending. Unlike POST, nothing is cached here, so
	/// Retry does not replay a ReAuth call.
	/// </summary>
	public void ReAuth( string _url, Dictionary<string, string> _headers, object _requestBodyData, System.Action<string> _succeed, System.Action<string> _failed) {
		WWW request = null;
		// encrypt
		string encryptJsonString = GameStateXML.EncryptRJ128(StringUtil.Serialize(_requestBodyData, true), "KEY_PLACEHOLDER_", "IV__PLACEHOLDER_");
		byte[] encryptJsonBytes = System.Text.Encoding.UTF8.GetBytes(encryptJsonString);
		
		request = new WWW(_url, encryptJsonBytes, _headers);
		
		StartCoroutine( this.WaitForRequest(request, _succeed, _failed) );
	}

	/// <summary>
	/// Precondition: POST must have run first, because this reads cacheConnectData and reuses its
	/// original callbacks.
	/// </summary>
	public void Retry(string session)
	{
		WWW http = this.cacheConnectData.CreateWWW(session);
		StartCoroutine( this.WaitForRequest(http, this.cacheConnectData.succeed, this.cacheConnectData.failed) );
	}

	/// <summary>
	/// Returns a copy of the headers only when all four of Content-Type, Content-Length,
	/// Content-Encoding and X-Status-Code are present; otherwise it returns null.
	/// </summary>
	protected Dictionary<string, string> GetHttpStatus(WWW _www)
	{
		if( null == _www ) return null;
		if( !_www.isDone ) return null;
		
		if( _www.responseHeaders.ContainsKey(HEADER_CONTENT_TYPE) == false ) return null;
		
		if( _www.responseHeaders.ContainsKey(HEADER_CONTENT_LENGTH) == false ) return null;
		
		if( _www.responseHeaders.ContainsKey(HEADER_CONTENT_ENCODING) == false ) return null;
		
		if( _www.responseHeaders.ContainsKey(HEADER_X_STATUS_CODE) == false ) return null;
		
		Dictionary<string, string> headers = new Dictionary<string, string>();
		foreach( KeyValuePair<string, string> pair in _www.responseHeaders ) {
			headers.Add(pair.Key, pair.Value);
		}
		return headers;

	}

	/// <summary>
	/// Returns null if any key in checkParams is missing from the response headers; otherwise it
	/// returns a copy of all headers, not just the checked ones.
	/// </summary>
	protected Dictionary<string, string> GetHttpStatus(WWW _www, List<string> checkParams)
	{
		if( null == _www ) return null;
		if( !_www.isDone ) return null;

		int counts = checkParams.Count;
		bool failed = false;
		for( int c = 0; c < counts; ++c ) {
			if( _www.responseHeaders.ContainsKey(checkParams[c]) == false) failed = true;
		}
		if( failed ) return null;

		Dictionary<string, string> headers = new Dictionary<string, string>();
		foreach( KeyValuePair<string, string> pair in _www.responseHeaders ) {
			headers.Add(pair.Key, pair.Value);
		}
		return headers;

	}

	/// <summary>
	/// Same flow as WaitForRequest, except that success passes the copied headers, and only when
	/// STATUS is present; otherwise it passes null.
	/// </summary>
	private IEnumerator WaitForRequestResponse(WWW _www, System.Action<Dictionary<string, string>> _succeed, System.Action<string> _failed) {
		if( this.IsNullRequest(_www, _failed) ) yield break;

		string errorCode = string.Empty;
		yield return StartCoroutine( this.CheckTimeOut(_www, (error) => { errorCode = error; }) );

		if( !string.IsNullOrEmpty(errorCode) ) {
			_failed(errorCode);

			_www.Dispose();
			_www = null;
			yield break;
		}
		
		if( string.IsNullOrEmpty(_www.error) ) {
			if( null != _succeed && _www.GetTextUTF8() != null ) {
				this.IsFailed = false;
				List<string> reslut = new List<string>{	RES_HEADER_NAME_STATUS_CODE };
				_succeed(GetHttpStatus(_www, reslut));
			}else {
				this.IsFailed = true;
				if( null != _failed ) _failed(_www.error);
			}
		}else {
			this.IsFailed = true;
			if( null != _failed )   _failed(_www.error);
		}
		
		_www.Dispose();
		_www = null;

	}

	/// <summary>
	/// On success, _succeed gets the body text. If _succeed is null or the text is null, the
	/// request counts as failed and _failed gets the WWW error, which is empty in that branch.
	/// </summary>
	private IEnumerator WaitForRequest(WWW _www, System.Action<string> _succeed, System.Action<string> _failed) {
		if( null == _www ) {
			this.IsFailed = true;
			if( null != _failed ) _failed(_www.error);
			yield break;
		}

		string errorCode = string.Empty;
		// errorCode stays empty unless CheckTimeOut gave up, so a non-empty value here means the
		// request timed out.
		yield return StartCoroutine( this.CheckTimeOut(_www, (error) => { errorCode = error; }) );

		if( !string.IsNullOrEmpty(errorCode) ) {
			_failed(errorCode);

			_www.Dispose();
			_www = null;
			yield break;
		}
		
		if( string.IsNullOrEmpty(_www.error) ) {
			if( null != _succeed && _www.GetTextUTF8() != null ) {
				this.IsFailed = false;
				_succeed(_www.GetTextUTF8());

			}else {
				this.IsFailed = true;
				if( null != _failed ) _failed(_www.error);
			}
		}else {
			this.IsFailed = true;
			if( null != _failed ) _failed(_www.error);

		}

		_www.Dispose();
		_www = null;
	}

	/// <summary>
	/// Success requires a texture; _succeed receives the raw bytes plus the texture's width and
	/// height as a Vector2.
	/// </summary>
	private IEnumerator WaitForRequestBytesTexture(WWW _www, System.Action<byte[], Vector2> _succeed, System.Action<string> _failed) {
		if( null == _www ) {
			this.IsFailed = true;
			if( null != _failed ) _failed(_www.error);
			yield break;
		}

		string errorCode = string.Empty;
		yield return StartCoroutine( this.CheckTimeOut(_www, (error) => { errorCode = error; }) );

		if( !string.IsNullOrEmpty(errorCode) ) {
			_failed(errorCode);
			
			_www.Dispose();
			_www = null;
			yield break;
		}
		
		if( string.IsNullOrEmpty(_www.error) ) {
			// Uses Unity's implicit bool on the texture, which is false when the object is null or
			// destroyed.
			if( null != _succeed && _www.texture ) {
				this.IsFailed = false;

				_succeed(_www.bytes, new Vector2(_www.texture.width, _www.texture.height));

			}else {
				this.IsFailed = true;
				if( null != _failed ) _failed(_www.error);
			}
		}else {
			this.IsFailed = true;
			if( null != _failed ) _failed(_www.error);

		}
		
		_www.Dispose();
		_www = null;
	}

	/// <summary>
	/// Like WaitForRequestBytesTexture, but it hands back the Texture2D itself.
	/// </summary>
	private IEnumerator WaitForRequestTexture(WWW _www, System.Action<Texture2D> _succeed, System.Action<string> _failed) {
		if( null == _www ) {
			this.IsFailed = true;
			if( null != _failed ) _failed(_www.error);
			yield break;
		}
		
		string errorCode = string.Empty;
		yield return StartCoroutine( this.CheckTimeOut(_www, (error) => { errorCode = error; }) );
		
		if( !string.IsNullOrEmpty(errorCode) ) {
			_failed(errorCode);
			
			_www.Dispose();
			_www = null;
			yield break;
		}
		
		if( string.IsNullOrEmpty(_www.error) ) {
			if( null != _succeed && _www.texture ) {
				this.IsFailed = false;
				
				_succeed(_www.texture);
				
			}else {
				this.IsFailed = true;
				if( null != _failed ) _failed(_www.error);
			}
		}else {
			this.IsFailed = true;
			if( null != _failed ) _failed(_www.error);
			
		}
		
		_www.Dispose();
		_www = null;
	}

	private bool IsNullRequest(WWW _www, System.Action<string> _failed) {
		if( null == _www ) {
			this.IsFailed = true;
			if( null != _failed ) _failed(_www.error);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Yields one frame at a time until the request is done. If REQUEST_TIME_OUT elapses first, it
	/// reports "TimeOut" and stops; the caller then disposes the request.
	/// </summary>
	private IEnumerator CheckTimeOut(WWW _www, System.Action<string> _failed) {
		float requestTime = Time.time;
		while ( false == _www.isDone ) {
			if (Time.time - requestTime < REQUEST_TIME_OUT)
				yield return null;
			else {
				this.IsFailed = true;
				if( null != _failed ) _failed("TimeOut");
				break;
			}
		}
		yield break;
	}
	
	/// <summary>
	/// ApplyKey adds "ckey" directly into the caller's dictionary, so the form includes it and the
	/// caller's dictionary keeps it. Dictionary.Add throws if "ckey" is already present. Values are
	/// sent unencrypted through GetValue.
	/// </summary>
	private WWWForm CreateWWWForm(string _consumeKey, Dictionary<string, string> _paramList) {
		this.Validation( this.ApplyKey(_consumeKey, _paramList) );
		
		WWWForm form = new WWWForm();
		var func = new Func<string, string>(GetValue);
		foreach( KeyValuePair<string, string> pair in _paramList ) {
			form.AddField(pair.Key, func(pair.Value));
		}
		
		return form;
	}

	/// <summary>
	/// Builds a new dictionary with the same keys and encrypted values; the input dictionary is not
	/// changed.
	/// </summary>
	public static Dictionary<string, string> ConvertEncryptParamList(Dictionary<string, string> _paramList)
	{
		Dictionary<string, string> result = new Dictionary<string, string>();

		var func = new Func<string, string>(GetEncryptValue);
		foreach( KeyValuePair<string, string> pair in _paramList )
		{
			result.Add(pair.Key, func(pair.Value));
		}
		return result;
	}
	
	/// <summary>
	/// Unlike the overload with a consume key, this one encrypts every value and adds no "ckey".
	/// </summary>
	private WWWForm CreateWWWForm( Dictionary<string, string> _paramList) {
		WWWForm form = new WWWForm();
		var func = new Func<string, string>(GetEncryptValue);
		foreach( KeyValuePair<string, string> pair in _paramList ) {
			form.AddField(pair.Key, func(pair.Value));
		}
		
		return form;
	}
	
	private Dictionary<string, string> ApplyKey(string _consumeKey, Dictionary<string, string> _paramList) {
		_paramList.Add("ckey", _consumeKey);
		
		return _paramList;
	}

	/// <summary>
	/// Throws when "ckey" is missing, which stops CreateWWWForm before any form is built.
	/// </summary>
	private void Validation(Dictionary<string, string> _paramList) {
		try {
			Validator validator = new Validator(_paramList);

			validator.AddRule_consumekey();
			
		}catch( Exception e ) {
			throw e;
		}
	}

	public static string GetEncryptValue(string _param) {
		return GameStateXML.EncryptRJ128(_param, "KEY_PLACEHOLDER_", "IV__PLACEHOLDER_");
	}

	public static string GetValue(string _param) {
		return _param;
	}

	/// <summary>
	/// Strips surrounding single quotes, decrypts, removes trailing NUL padding, then deserializes.
	/// Any exception is swallowed, so a bad payload gives default(T), which is null for reference
	/// types. Pass isDecrypt false for plain JSON.
	/// </summary>
	public static T JsonToObject<T>(string _textUTF8, bool isDecrypt = true) {
		string receiveJson = _textUTF8;
		T retObject = default(T);
		try {
			if( true == isDecrypt ) {
				receiveJson = receiveJson.Trim('\'');
				receiveJson = GameStateXML.DecryptRJ128(receiveJson, "KEY_PLACEHOLDER_", "IV__PLACEHOLDER_").TrimEnd('\0');
			}

			retObject = StringUtil.Deserialize<T>(receiveJson, true);
		}catch( Exception ) {
		}

		return retObject;
	}

	/// <summary>
	/// Convert.ChangeType throws on a format or type mismatch, e.g. "abc" to int; the callers below
	/// catch it.
	/// </summary>
	public static T ConvertToStringTypeObject<T>(string value) {
		return (T)Convert.ChangeType(value, typeof(T));
	}

	/// <summary>
	/// Example: {"hp": 12} with key "hp" and T int gives "12" and then 12. A missing key, a null
	/// value or a failed conversion all give default(T).
	/// </summary>
	public static T DeserializeObjectToKeyword<T>(Dictionary<string, object> _dict, string _key) {
		T retObject;
		
		try {
			if( false == _dict.ContainsKey(_key) ) {
				return default(T);
			}

			retObject = (T)ConvertToStringTypeObject<T>(_dict[_key].ToString());

		}catch( Exception ) {
			retObject = default(T);
		}
		
		return retObject;
	}

	/// <summary>
	/// Expects the value under _key to be a Dictionary&lt;string, object&gt; and converts its
	/// Values in enumeration order. If a conversion throws partway, the catch keeps the items
	/// already converted, so the array can be partial.
	/// </summary>
	public static T[] DeserializeObjectToArray<T>(Dictionary<string, object> _dict, string _key) {
		List<T> result = new List<T>();
		
		try {
			if( false == _dict.ContainsKey(_key) ) {
				return result.ToArray();
			}
			
			Dictionary<string, object> items = _dict[_key] as Dictionary<string, object>;
			
			if( null == items || items.Count < 1 ) {
				return result.ToArray();
			}
			
			foreach( object item in items.Values ) {
				if( null == item ) continue;
				result.Add( ConvertToStringTypeObject<T>(item.ToString()) );
			}
		}catch( Exception ) {
		}
		
		return result.ToArray();
	}

	/// <summary>
	/// Same rules as DeserializeObjectToArray, returning a List; on a conversion failure it can
	/// also return a partial list.
	/// </summary>
	public static List<T> DeserializeObjectToList<T>(Dictionary<string, object> _dict, string _key) {
		List<T> result = new List<T>();

		try {
			if( false == _dict.ContainsKey(_key) ) {
				return result;
			}
			
			Dictionary<string, object> items = _dict[_key] as Dictionary<string, object>;
			
			if( null == items || items.Count < 1 ) {
				return result;
			}
			
			foreach( object item in items.Values ) {
				if( null == item ) continue;
				result.Add( ConvertToStringTypeObject<T>(item.ToString()) );
			}

		}catch( Exception ) {
		}

		return result;
	}
	
	/// <summary>
	/// Every entry with a non-null key and value overwrites result, so the last such entry in
	/// enumeration order wins. If none qualifies, the result is default(T).
	/// </summary>
	public static T DeserializeObjectToSingle<T>(Dictionary<string, object> _dict, string _key) where T : new() {
		T result = default(T);
		
		try {
			if( false == _dict.ContainsKey(_key) ) {
				return result;
			}
			
			Dictionary<string, object> items = _dict[_key] as Dictionary<string, object>;
			
			if( null == items || items.Count < 1 ) {
				return result;
			}

			foreach( KeyValuePair<string, object> item in items ) {
				if( null == item.Key || null == item.Value ) continue;
				result = Net.Generic.Construct<T, object>(item.Value);
			}

		}catch( Exception ) {
		}

		return result;
	}

	/// <summary>
	/// Keeps the inner keys. If a construction throws partway, the entries added so far are
	/// returned.
	/// </summary>
	public static Dictionary<string, T> DeserializeObjectToDictionary<T>(Dictionary<string, object> _dict, string _key) where T : new() {
		Dictionary<string, T> result = new Dictionary<string, T>();
		
		try {
			if( false == _dict.ContainsKey(_key) ) {
				return result;
			}
			
			Dictionary<string, object> items = _dict[_key] as Dictionary<string, object>;
			
			if( null == items || items.Count < 1 ) {
				return result;
			}
			
			foreach( KeyValuePair<string, object> item in items ) {
				if( null == item.Key || null == item.Value ) continue;
				result.Add(item.Key, Net.Generic.Construct<T, object>(item.Value));
			}
		}catch( Exception ) {
		}
		
		return result;
	}

	/// <summary>
	/// Waits one frame before creating the request. Because it returns IEnumerator, callers must
	/// run it through StartCoroutine.
	/// </summary>
	public IEnumerator HttpDownLoad( string _url, System.Action<byte[], Vector2> _succeed, System.Action<string> _failed) {
		yield return null;
		
		WWW www = new WWW(_url);
		yield return StartCoroutine( this.WaitForRequestBytesTexture(www, _succeed, _failed) );
	}

	public IEnumerator HttpDownLoad( string _url, System.Action<Texture2D> _succeed, System.Action<string> _failed) {
		yield return null;
		
		WWW www = new WWW(_url);
		yield return StartCoroutine( this.WaitForRequestTexture(www, _succeed, _failed) );
	}

	/// <summary>
	/// Joins sorted pairs as key=value with no separator, e.g. {b:"2", a:"1"} becomes "a=1b=2". It
	/// hashes that string and returns the length of the hash array, not of the string.
	/// </summary>
	public static int GetByteLength(Dictionary<string, string> _paramList) {
		string keyParam = string.Empty;
		
		List<string> keyArray = new List<string>(_paramList.Keys);
		keyArray.Sort();
		
		foreach( string key in keyArray ) {
			keyParam += key + "=" + _paramList[key];
		}
		
		CRC32 crc = new CRC32();
		return crc.ComputeHash( System.Text.Encoding.ASCII.GetBytes(keyParam) ).Length;
	}

	/// <summary>
	/// Builds the same sorted "a=1b=2" style string as GetByteLength and hashes it with CRC32.
	/// Encoding.ASCII turns non-ASCII characters into '?', so values that differ only in such
	/// characters produce the same key.
	/// </summary>
	public static string MakeKey(Dictionary<string, string> _paramList) {
		string keyParam = string.Empty;

		List<string> keyArray = new List<string>(_paramList.Keys);
		keyArray.Sort();
		
		foreach( string key in keyArray ) {
			keyParam += key + "=" + _paramList[key];
		}
		
		CRC32 crc = new CRC32();
		byte[] crypt = crc.ComputeHash( System.Text.Encoding.ASCII.GetBytes(keyParam) );
		
		string hashKey = string.Empty;
		foreach (byte bt in crypt){
			// X2 writes each hash byte as two uppercase hex digits, so the key is twice as long as
			// the hash.
			hashKey += bt.ToString("X2");
		}
		
		return hashKey;
	}

}

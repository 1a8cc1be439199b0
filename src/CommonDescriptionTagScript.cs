/*
 * Base component for description tags. Create makes sure the GameObject carries a UIWidget and
 * caches it, and subclasses override Create and Destroy. GetTagProperty turns tag arguments into a
 * key/value dictionary for them to read.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonDescriptionTagScript : LanguageUtil
{
		protected UIWidget _widget;		//生成された説明タグのオブジェクト

		/* 生成したときは専用のクラスに入れる必要あり
 		 * Createの処理はOverrideすることを推奨
		 * OverrideされたClass内における_widget変数にインスタンスをぶち込む形で
		 * _widget = gameObject.GetChild(gameobject.length - 1).GetComponent<UIWidget>();
		 * 基本的には末端によさそう
		 * 子要素は作成順っぽい
		 * */	

		public DescriptionDisplayData parentDescription;		//生成した親データの参照取得

		//アセットパス
		public static string GetAssetPath()
		{
			return "Prefabs/Description/";
		}

		//生成したい物(アイコンとか)によって条件読み込みする。
		//生成後にdataの取得や、UITextに文字列情報を入れた方が良い
		public virtual void Create(params string[] scripts)
		{
			// An existing UIWidget is reused, so calling Create again does not add a second one;
			// GetUIWidget returns null until Create has run.
			_widget = this.gameObject.GetComponent<UIWidget>();	//所持してればそのまま
			if(_widget == null)
			{
				_widget = this.gameObject.AddComponent<UIWidget>();		//所持してなければ付与する
			}
		}

		//破棄した時に必要な物(Dictionaryとか)を破棄することを推奨
		public virtual void Destroy()
		{
			//継承先でOverrideすることを推奨
		}

		//継承先を見て、UIWidgetをreturnする
		public virtual UIWidget GetUIWidget()
		{
			return _widget;
		}

		//渡されたscripts内の"key=value"型を分割し、文字分割を行う
		public static Dictionary<string , string> GetTagProperty(params string[] scripts)
		{
			Dictionary<string,string> _dictionary = new Dictionary<string, string> ();

			if(scripts != null && scripts.Length > 0)
			{
				for(int i = 0; i < scripts.Length; i++)
				{
					if(scripts[i].Contains("="))
					{
						// Splits at the first '=', so "size=a=b" gives key "size" and value "a=b".
						string _key = scripts[i].Substring( 0 , scripts[i].IndexOf("="));
						string _value = scripts[i].Substring( scripts[i].IndexOf("=") + 1 );
						_dictionary.Add(_key , _value);
					}
					else
					{
						// Entries without '=' are keyed by their array index, so ("icon", "w=2")
						// gives {"0":"icon", "w":"2"}; Dictionary.Add throws if a key repeats, as
						// with two "w=" entries.
						_dictionary.Add( i.ToString() , scripts[i]);
					}
				}
			}
			return _dictionary;
		}
}

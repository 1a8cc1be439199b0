using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using UnityEngine;
using Newtonsoft.Json.Serialization;

/// <summary>
/// JSON変換
/// Objects are written and read by their public field names (tables as Dictionary&lt;string, T&gt;,
/// enums as numbers, DateTime as "yyyy-MM-dd HH:mm:ss"). With isIgnoreWriteProp / isIgnoreReadProp
/// false, public properties that have a getter and a setter take part as well.
/// </summary>
public static class StringUtil
{
	private static readonly JsonSerializerSettings fieldSettings = CreateSettings(true);
	private static readonly JsonSerializerSettings propSettings = CreateSettings(false);

	public static string Serialize(object obj, bool isIgnoreWriteProp)
	{
		return JsonConvert.SerializeObject(obj, isIgnoreWriteProp ? fieldSettings : propSettings);
	}

	public static T Deserialize<T>(string json, bool isIgnoreReadProp = true)
	{
		return JsonConvert.DeserializeObject<T>(json, isIgnoreReadProp ? fieldSettings : propSettings);
	}

	/// <summary>
	/// Master data text to an object, by the same field rules as Deserialize.
	/// </summary>
	public static T JsonToObject<T>(this string json)
	{
		return Deserialize<T>(json, true);
	}

	/// <summary>
	/// Master data text through Unity's JsonUtility (public and [SerializeField] fields).
	/// </summary>
	public static T JsonUtilityToObject<T>(this string json)
	{
		return JsonUtility.FromJson<T>(json);
	}

	/// <summary>
	/// Master data text holding an array, through JsonUtility: it reads no top-level array, so the
	/// array is read as the datas of a SerializeListData.
	/// </summary>
	public static List<T> ListJsonUtilityToObject<T>(this string json)
	{
		return JsonUtility.FromJson<SerializeListData<T>>("{\"datas\":" + json + "}").datas;
	}

	private static JsonSerializerSettings CreateSettings(bool _isIgnoreProp)
	{
		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.ContractResolver = new FieldContractResolver(_isIgnoreProp);
		settings.DateFormatString = "yyyy-MM-dd HH:mm:ss";
		settings.Culture = CultureInfo.InvariantCulture;
		settings.NullValueHandling = NullValueHandling.Ignore;
		// Lists and tables made by a constructor are replaced, not added to.
		settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
		return settings;
	}

	private class FieldContractResolver : DefaultContractResolver
	{
		private bool isIgnoreProp;

		public FieldContractResolver(bool _isIgnoreProp)
		{
			isIgnoreProp = _isIgnoreProp;
		}

		protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
		{
			IList<JsonProperty> properties = base.CreateProperties(type, memberSerialization);
			List<JsonProperty> result = new List<JsonProperty>();
			foreach (JsonProperty property in properties)
			{
				MemberInfo member = property.DeclaringType.GetMember(property.UnderlyingName, BindingFlags.Public | BindingFlags.Instance)[0];
				PropertyInfo prop = member as PropertyInfo;
				if (member is FieldInfo || (!isIgnoreProp && prop != null && prop.GetGetMethod() != null && prop.GetSetMethod() != null))
				{
					result.Add(property);
				}
			}
			return result;
		}

		/// <summary>
		/// A class without a public parameterless constructor (e.g. one built only from a
		/// dictionary) is created blank and then filled by field name.
		/// </summary>
		protected override JsonObjectContract CreateObjectContract(Type objectType)
		{
			JsonObjectContract contract = base.CreateObjectContract(objectType);
			if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
			{
				contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
			}
			return contract;
		}
	}
}

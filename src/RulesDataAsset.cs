using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 規約等の文言データ
/// </summary>
public class RulesDataAsset
{
	[System.Serializable]
	public class RulesDataMaster
	{
		public RulesData agreementData;
		public RulesData quotientData;
		public RulesData settlementData;
		public RulesData privacyPolicyData;
		public RulesData rightsExpressionData;
		public RulesData currencyData;
	}

	/// <summary>
	/// One text of a rule per country, device type and language.
	/// </summary>
	[System.Serializable]
	public class RulesData
	{
		[System.Serializable]
		public class Text
		{
			public string country;
			public DeviceType deviceType;
			public string language;
			public string text;
		}

		public List<Text> texts = new List<Text>();

		/// <summary>
		/// Null when the data has no text for the three.
		/// </summary>
		public string GetTextData(string _country, DeviceType _deviceType, string _language)
		{
			foreach (Text data in texts)
			{
				if (data.country == _country && data.deviceType == _deviceType && data.language == _language)
				{
					return data.text;
				}
			}
			return null;
		}
	}
}

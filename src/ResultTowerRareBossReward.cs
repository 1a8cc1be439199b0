/// <summary>
/// Tints every UIWidget under this object, inactive ones included, white when enabled or gray when
/// not. It shows disabledLabel, if assigned, only while disabled.
/// </summary>
public class ResultTowerRareBossReward : UnityEngine.MonoBehaviour
{
	private ExternalData ed
	{
		get { return SingleObject<ExternalData>.instance; }
	}

	public UILabel disabledLabel;

	private UIWidget[] widjets;

	public void Start()
	{
	}

	public void SetEnabled(bool enabled)
	{
		widjets = GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widjet in widjets)
		{
			widjet.color = enabled ? UnityEngine.Color.white : UnityEngine.Color.gray;
		}

		if (disabledLabel != null)
			disabledLabel.gameObject.SetActive(!enabled);
	}
}

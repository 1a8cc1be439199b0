/*
 * Tower tile on the home roll list, refreshed on initialization and on every LateUpdate after it.
 * While a tower is open it shows the effects root and the time left until the tower's end date.
 * Otherwise it grays the background and text and shows a fixed closed message. A click that passes
 * the tutorial gate opens the tower through UIManager.
 */
using UnityEngine;

public class HomeListItemTower : HomeListItem
{

	public UITexture closedTexture;
	public UILabel limitTimeLabel;
	public GameObject uxRoot;

	// ------------------------------------------------------
	ExternalData ed { get { return SingleObject<ExternalData> .instance; } }
	NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
	SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
	UIManager um { get { return SingleObject<UIManager>.instance; } }
	// ------------------------------------------------------

	public override HomeListItem.ItemType GetItemType()
	{
		return ItemType.Tower;
	}

	public override void Initialize (HomeRollListAdviser _rollListAdviser, HomeManager _hm)
	{
		base.Initialize (_rollListAdviser, _hm);
		SetTower ();
	}

	void LateUpdate ()
	{
		if (isInitialize == false)
		{
			return;
		}

		SetTower ();
	}

	private void SetTower ()
	{
		var isTowerOpen = ed.isExistOpenTower;
		// The closed texture is hidden in both states; the gray colors mark a closed tower
		// instead.
		closedTexture.gameObject.SetActive (false);	
		uxRoot.SetActive (isTowerOpen);

		if (isTowerOpen)
		{
			limitTimeLabel.color = Color.white;
			limitTimeLabel.text = ed.GetRemainTime (ed.openTowerEdDate);
		}
		else
		{
			bg.color = Color.gray;
			textureString.color = Color.gray;
			limitTimeLabel.color = Color.white;
			limitTimeLabel.text = ed.GetLanguageData ("common_name_610");
		}
	}

	public void OnClickTower ()
	{
		if (SingleObject<ExternalData> .instance.isNowTutorialPlay && !isOn)
		{
			return;
		}

		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume);

		um.OnClickTower ();
	}
}

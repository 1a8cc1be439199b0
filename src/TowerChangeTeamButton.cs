/*
 * Shows one team-select button: its number as teamIndex + 1 inserted into a localized format
 * string, its member count, drawn red when zero, and a highlight when selected.
 */
using UnityEngine;

public class TowerChangeTeamButton : MonoBehaviour {
	public int teamIndex;
	public UILabel teamNoLabel;
	public UILabel teamNumLabel;
	public UILabel teamMaxLabel;
	public UISprite teamSelectSprite;

	public void SetTeamNum(int num, bool isSelected){
		Color numColor = num == 0 ? Color.red : Color.black;
		teamNoLabel.text = string.Format(SingleObject<ExternalData>.instance.GetLanguageData("common_name_564"), (teamIndex+1).ToString());
		teamNumLabel.color = numColor;
		teamNumLabel.text = num.ToString();
		teamSelectSprite.enabled = isSelected;
	}
}

/*
 * Keeps a tower confirm button in step with whether a tower is selected. Start tints the
 * background once, while Update refreshes the time and stamina labels, the label tint and the
 * collider every frame.
 */
using UnityEngine;

public class TowerConfirmButton : MonoBehaviour {
	private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public UISprite bgSprite;
	public UITexture labelTexture;
	public UILabel limitTimeLabel;
	public UILabel staminaLabel;
	public BoxCollider buttonCollider;

	private bool isCollide;

	public void Start(){
		SetCollider(true);
		SetEnabled(ed.isExistSelectedTower);
	}

	void Update(){
		UpdateEnabled(ed.isExistSelectedTower);		
	}

	public void SetCollider(bool enabled){
		isCollide = enabled;
	}

	private void SetEnabled(bool enabled){
		bgSprite.color = enabled ? Color.white : Color.gray;
		UpdateEnabled(enabled);
	}

	private void UpdateEnabled(bool enabled){
		if(limitTimeLabel != null){
			limitTimeLabel.text = enabled ? ed.GetRemainTime(ed.selectedTowerEdDate) : string.Empty;
			limitTimeLabel.enabled = enabled;
		}

		if(staminaLabel != null){
			staminaLabel.text = enabled ? ed.selectedTowerStamina.ToString() : string.Empty;
			staminaLabel.enabled = enabled;
		}

		labelTexture.color = enabled ? Color.white : Color.gray;
		// The collider works only while a tower is selected and SetCollider has allowed it; a
		// SetCollider call takes effect on the next Update.
		buttonCollider.enabled = enabled && isCollide;
	}
}

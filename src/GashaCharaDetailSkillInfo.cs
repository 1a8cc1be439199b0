/*
 * Shows a unit's skill name and description in a box that toggles between a default and an
 * expanded height. Initialize fills the labels. CommonInit then enables the toggle only when the
 * label utility reports it is needed, and snaps the box to the default size. A click advances the
 * state and sets isAreaTransform, which makes Update ease the frame, position, clip panel and
 * collider toward the targets until they settle.
 */
using UnityEngine;

public class GashaCharaDetailSkillInfo : MonoBehaviour {

	#region Enum, Static
	public enum TransformType {
		Default,
		Expand,

		MAX,
	}

	/// <summary>
	/// Indexed by TransformType: Default shows the open icon and Expand the close icon.
	/// </summary>
	static readonly string[] stateSpriteName = new string[]{
		"common_accordion_btn_open",
		"common_accordion_btn_close"
	};

	public static readonly float SkillDetailAnimSpeed = 0.5f;

	public static readonly int SkillDetailErrorRange = 1;

	#endregion

	public UISprite frame;
	public UIPanel panel;
	public BoxCollider boxCollider;
	public UISprite transformStateSprite;
	public UILabel skillName;
	public UILabel skillInfo;

	/// <summary>
	/// Both arrays hold one target per TransformType and are indexed by transType.
	/// </summary>
	[SerializeField] int[] targetFrameHeight = new int[(int)TransformType.MAX];
	[SerializeField] float[] targetInfoPos = new float[(int)TransformType.MAX];
	[SerializeField, Range(-20f, 20f)] float adjustPanelSize = 10f;
	TransformType transType;
	bool isAreaTransform;

	#region UsefulPropaty
	public ExternalData ed {
		get { return SingleObject<ExternalData>.instance; }
	}
	#endregion

	public void Initialize(Unit unit){

		Skill skill = ed.GetSkill(unit.skillId);
		if(skill != null && skill.id > 0) {
			skillName.text = ed.GetLanguageData( skill.langNameID );
			skillInfo.text = ed.GetSkillInfoText( skill.id );
		} else {
			skillName.text = string.Empty;
			skillInfo.text = string.Empty;
		}

		CommonInit();
	}

	void CommonInit (int allowFontSizeRange = -1) {

		isAreaTransform = false;
		// スキル説明が少ない場合はドロップダウンボタンを表示しない
		if(CYSAREX.Utility.ChangeExpandLabel(skillInfo, allowFontSizeRange) == true) {
			boxCollider.enabled = true;
			transformStateSprite.gameObject.SetActive(true);
		} else {
			boxCollider.enabled = false;
			transformStateSprite.gameObject.SetActive(false);
		}
		transType = TransformType.Default;
		TransformArea(false);
	}

	#region TransformArea
	void Update () {

		if(isAreaTransform == false) return;

		TransformArea(true);
	}

	void TransformArea (bool isAnimation) {
		if(isAnimation == false) {
			frame.SetDimensions((int)frame.localSize.x, targetFrameHeight[(int)transType]);
			transform.localPosition = new Vector3(transform.localPosition.x, targetInfoPos[(int)transType]);
		} else {
			// Each frame moves half the remaining distance. For example, height 100 heading for
			// 200 goes to 150, then 175, then 187 as the int cast truncates.
			int diffHeight = (int)((targetFrameHeight[(int)transType] - frame.localSize.y) * SkillDetailAnimSpeed);
			float diffPos = (targetInfoPos[(int)transType] - transform.localPosition.y) * SkillDetailAnimSpeed;
			frame.SetDimensions((int)frame.localSize.x, (int)(frame.localSize.y + diffHeight));
			transform.localPosition += new Vector3(0f, diffPos);
			// Within SkillDetailErrorRange of the target, the box snaps exactly and the animation
			// stops; at a remaining gap of 1 the truncated step would be 0.
			if(frame.localSize.y <= targetFrameHeight[(int)transType] + SkillDetailErrorRange &&
				frame.localSize.y >= targetFrameHeight[(int)transType] - SkillDetailErrorRange) {
				TransformArea(false);
				isAreaTransform = false;
			}
		}

		// The clip rect and collider are recomputed after every resize so they follow the frame's
		// height.
		panel.SetRect(panel.finalClipRegion.x,
			frame.transform.localPosition.y - frame.localSize.y * 0.5f - adjustPanelSize * 0.5f,
			panel.finalClipRegion.z, frame.localSize.y + adjustPanelSize);

		boxCollider.center = new Vector2(boxCollider.center.x,
			frame.transform.localPosition.y - frame.localSize.y * 0.5f);
		boxCollider.size = new Vector2(boxCollider.size.x,
			frame.localSize.y);
	}
	#endregion

	#region Event
	public void OnClickSkillDetail () {

		// 音を鳴らす
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, ed.getSEVolume);

		AdvanceTransformType();
		transformStateSprite.spriteName = stateSpriteName[(int)transType];
	}
	#endregion

	void AdvanceTransformType () {

		// Cycles from Default to Expand, and back to Default once MAX is reached.
		transType = (TransformType)((int)transType + 1);
		if(transType >= TransformType.MAX) transType = TransformType.Default;
		isAreaTransform = true;
	}
}

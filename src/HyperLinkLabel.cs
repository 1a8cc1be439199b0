/*
 * Handles taps on a UILabel's link text. The link under the last touch point is read, and only the
 * one command constant triggers anything. The title scene reloads with its own TransitMode. The
 * other-menu, gacha and shop scenes call AgreementOpen with the currency data and close the dialog
 * in its callback, and any other scene opens AgreementConfirmOpen from that callback instead.
 */
using UnityEngine;

public class HyperLinkLabel : MonoBehaviour {
	private const string CMD_TOGREEPAGE = "ToGreePage";

	private UILabel label;

	void Start(){
		label = GetComponent<UILabel>();
	}

	void OnClick(){
		string cmd = label.GetUrlAtPosition(UICamera.lastWorldPosition);

		if(string.IsNullOrEmpty(cmd)){
			// URL以外の文字列がタップされた場合
			return;
		}

		if(cmd == CMD_TOGREEPAGE){
			// ここから会社URLへの処理

			// 現在シーンの取得
			string sceanName = SingleObject<SceneManager>.instance.nowScene.scene;

			switch(sceanName.ToEnumFromString()){
			case SceneList.SceneTitle:
				SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneTitle, TransitMode.Title_StartAgreementJewelConfirm);
				break;
			case SceneList.SceneOtherMenu:
			case SceneList.SceneGacha:
			case SceneList.SceneShop:
				// 同意モーダルを直接開く
				SingleObject<CommonManager>.instance.AgreementOpen (
					SingleObject<ExternalData>.instance.GetCurrencyData(), 
					()=> {
						SingleObject<CommonManager>.instance.CloseDialog();
					});
				break;
			default:
				// 同意モーダルを直接開く
				SingleObject<CommonManager>.instance.AgreementOpen (
					SingleObject<ExternalData>.instance.GetCurrencyData (), 
					() => {
						SingleObject<CommonManager>.instance.AgreementConfirmOpen (string.Empty, null);
					});
				break;
			}
		}
	}
}

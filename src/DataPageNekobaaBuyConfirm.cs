/*
 * Fills the purchase confirmation dialog for one product. InitListItem creates the product row
 * once. SetState then copies the product into that row and shows the required cost next to the
 * player's capped balance of the consumed item, with matching icons. It also picks the title from
 * the current transit target before handing the texts to the base dialog's SetState.
 */
using System;
using UnityEngine;

public partial class NekobaaPageManager
{
	[Serializable]
	public class DataPageNekobaaBuyConfirm : CommonDialogSetting
	{
		public GameObject productListItemPrefab;
		public Transform productParent;
		[HideInInspector]
		public NekobaaListItem productListItem;

		public UILabel needPoint;
		public UISprite needPointIcon;
		public UILabel playerPoint;
		public UISprite playerPointIcon;

		public void InitListItem() 
		{
			// Called once, right after the window is created; SetState relies on productListItem
			// already being set.
			productListItem = ResourceManager.CreateObject<NekobaaListItem>(productListItemPrefab, productParent);
			productListItem.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
			AddTweenAlpha(productListItem.gameObject);
		}

		public void SetState(InfiniteScrollNekobaaListItem.Product product)
		{
			// A product without item data leaves the dialog showing whatever the previous call
			// set.
			if(product.getItemData == null) {
			return;
			}

			productListItem.SetData(product, true);
			
			needPoint.text = product.practicalNum.ToString();

			// 消費アイテムのタイプとID（リミテッドの場合）から、持ってるポイントをとってくる。
			// 消費アイテムのタイプと、条件があればそれに一致する項目の、値を取る。
			var consumeType = (GameConfig.PresentItemType)product.consumeItemData.type;
			// Only limited gems are told apart by id, so every other consume type uses id 0. For
			// example, a Gem_Limited cost with id 7 reads the balance and icon for id 7, while a
			// Gem cost reads id 0.
			var consumeId = (consumeType == GameConfig.PresentItemType.Gem_Limited) ?
				product.consumeItemData.id : 0;
			playerPoint.text = ed.getPlayerConsumePointMaxCap(consumeType, consumeId).ToString();

			// icon.
			string iconName = GameConfig.GetPointItemIconName(consumeType, consumeId);
			GameConfig.CustomPointItemIcon(needPointIcon, consumeType, iconName);
			GameConfig.CustomPointItemIcon(playerPointIcon, consumeType, iconName);

			// A transit target outside the four cases below leaves the title empty.
			string titleString = string.Empty;
			// ここは今まで通り
			switch ((TransitMode)ed.transitParam.to)
			{
				// ネコバーショップ
				case TransitMode.Shop_NekobaaBuyConfirm:
					titleString = ed.GetLanguageData("common_name_540");
					break;

				// 体験ガチャショップ
				case TransitMode.Shop_TrialCoinBuyConfirm:
					titleString = ed.GetLanguageData("common_name_617");
					break;

				// スペシャルガチャショップ
				case TransitMode.Shop_LeagueCoinBuyConfirm:
					titleString = ed.GetLanguageData("common_name_751");
					break;

				// 期間限定ショップ
				case TransitMode.Shop_LimitedCoinConfirm:
					titleString = ed.GetLanguageData("common_name_624");
					break;
			}

			SetState(
				titleString,
				string.Empty,
				ed.GetLanguageData("system_666"),
				ed.GetLanguageData("system_248"),
				null, null, false);
		}
	}
}

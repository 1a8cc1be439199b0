using UnityEngine;

public class LotteryTicketPlayerCount : LanguageUtil {
	public UILabel nameLabel = null;
	public UILabel countLabel = null;
	public UISprite iconSprite = null;
	
	/// <summary>
	/// Lotterys the ticket data.
	/// </summary>
	/// <param name="_nameLabeText">Name label text.</param>
	/// <param name="_count">Count.</param>
	/// <param name="_spriteName">Sprite name.</param>
	public void SetLotteryTicketData( string _nameLabeText, int _count, string _spriteName){
		nameLabel.text	= _nameLabeText;
		// The localized template takes the count as {0}; a template without that placeholder
		// simply omits the count.
		countLabel.text	= string.Format(ed.GetLanguageData("ui_other_0073"), _count);
		iconSprite.spriteName = _spriteName;
	}
}

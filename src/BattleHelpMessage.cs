using UnityEngine;
using GameUtility = GameBattle.GameUtility;

/// <summary>
/// The battle's hint line. ViewMessage shows the text of a message type; a message counts as
/// closed once it has been up for cViewTime seconds, or when it is hidden.
/// </summary>
public class BattleHelpMessage : MonoBehaviour
{
	public enum MessageType
	{
		None,
		Skill,
		SkillSingle,
		SkillLack,
		SkillBind,
		SkillBindPoint,
		ChangeBind,
		Bind,
		BindOperator,
		ExCounter,
		RestrictAttack,
		ConnectWait,
		TurnSelectPlayer,
		TurnSelectOpponent,
		WhoTouch,
		WhoAuto,
	}

	private const float cViewTime = 2f;

	public UILabel label;

	private MessageType _messageType = MessageType.None;
	public MessageType messageType { get { return _messageType; } }

	private float viewTime;
	private bool autoClose = true;

	public bool isClose { get { return _messageType == MessageType.None || (autoClose && cViewTime <= viewTime); } }

	public void ViewMessage(MessageType type)
	{
		if (type == _messageType)
		{
			return;
		}
		_messageType = type;
		Show(GetText(type), true);
	}

	/// <summary>
	/// A tutorial hint: it stays until the next message.
	/// </summary>
	public void ViewMessage(string text)
	{
		FreeWord(text, false);
	}

	/// <summary>
	/// Shows any text; it closes by itself only when autoClose is set.
	/// </summary>
	public void FreeWord(string text, bool autoClose)
	{
		_messageType = MessageType.None;
		Show(text, autoClose);
	}

	public void CloseTypeReset()
	{
		_messageType = MessageType.None;
		Show(null, true);
	}

	private void Show(string text, bool autoClose)
	{
		this.autoClose = autoClose;
		viewTime = 0f;
		if (label)
		{
			label.text = text ?? string.Empty;
			label.enabled = !string.IsNullOrEmpty(text);
		}
	}

	private void Update()
	{
		viewTime += Time.deltaTime;
	}

	private static string GetText(MessageType type)
	{
		switch (type)
		{
			case MessageType.SkillSingle: return GameUtility.HelpSingleTarget;
			case MessageType.SkillLack: return GameUtility.HelpSkillLack;
			case MessageType.SkillBind:
			case MessageType.SkillBindPoint: return GameUtility.HelpSkillBind;
			case MessageType.ChangeBind: return GameUtility.HelpChangeBind;
			case MessageType.Bind: return GameUtility.HelpBind;
			case MessageType.BindOperator: return GameUtility.HelpBindOperator;
			case MessageType.ExCounter: return GameUtility.HelpExCounter;
			case MessageType.RestrictAttack: return GameUtility.HelpRestrictAttack;
			case MessageType.ConnectWait:
			case MessageType.TurnSelectOpponent:
			case MessageType.WhoAuto: return GameUtility.HelpConnectWait;
			case MessageType.TurnSelectPlayer:
			case MessageType.WhoTouch: return GameUtility.HelpMultiPlayer;
		}
		return null;
	}
}

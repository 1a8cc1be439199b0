/*
 * Shows a tokkou icon and a rate label on a result screen. SetTokkouIcon chooses the sprite by
 * type and formats the value through a language string. SetTokkouValue updates only the label.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class ResultTokkouIcon : MonoBehaviour
{
    public enum TokkouType
    {
        Reward,
        Point,
        Max
    }

    /// <summary>
    /// Indexed by TokkouType. Max has no entry.
    /// </summary>
    private static readonly string[] TokkouIcon = new string[]
    {
        "common_tokko_reward_icon",
        "common_tokko_points_icon"
    };

    public UILabel value;
    public UISprite icon;
    /// <summary>
    /// Language key whose text is used as the format string for the value.
    /// </summary>
    private string rateFormat = "system_1040";

    public void SetTokkouIcon(TokkouType type, float _value)
    {
        this.icon.spriteName = ResultTokkouIcon.TokkouIcon[(int)type];
        this.value.text = string.Format(
            SingleObject<ExternalData>.instance.GetLanguageData(this.rateFormat), _value
        );
    }

    public void SetTokkouValue(float _value)
    {
        this.value.text = string.Format(
            SingleObject<ExternalData>.instance.GetLanguageData(this.rateFormat), _value
        );
    }
}

/*
 * Like TokkouIconCreater, but each of the three icons is a TokkouIconEx with a localised type
 * label. CreateIcon builds them in tokkouIconInfos order (status, reward, points), scales them and
 * sets each label and sprite. SetIcon then shows or hides each icon by the flag at its index.
 */
using System.Collections.Generic;
using UnityEngine;

public class TokkouIconCreaterEx : MonoBehaviour
{
    /// <summary>
    /// Pairs a sprite name with the language key for its label.
    /// </summary>
    private class TokkouIconInfo
    {
        public string iconName;

        public string typeName;

        public TokkouIconInfo(string _iconName, string _typeName)
        {
            this.iconName = _iconName;
            this.typeName = _typeName;
        }
    }

    /// <summary>
    /// Entry order defines which flag index in SetIcon controls which icon.
    /// </summary>
    private TokkouIconCreaterEx.TokkouIconInfo[] tokkouIconInfos = new TokkouIconCreaterEx.TokkouIconInfo[]
    {
        new TokkouIconCreaterEx.TokkouIconInfo("common_tokko_status_icon", "common_name_278"),
        new TokkouIconCreaterEx.TokkouIconInfo("common_tokko_reward_icon", "common_name_796"),
        new TokkouIconCreaterEx.TokkouIconInfo("common_tokko_points_icon", "common_name_418")
    };

    public UIGrid tokkouGrid;
    public TokkouIconEx tokkouIconPrefab;

    /// <summary>
    /// Used for X and Y. The Vector2 becomes a Vector3 with Z set to 0 when assigned to localScale.
    /// </summary>
    public float scale = 0.7f;

    private List<TokkouIconEx> tokkouIcons = new List<TokkouIconEx>();

    public void CreateIcon()
    {
        for (int i = 0; i < 3; i++)
        {
            // Each call to CreateIcon appends three more icons to tokkouIcons.
            TokkouIconEx icon = ResourceManager.CreateObject<TokkouIconEx>(
                this.tokkouIconPrefab.gameObject, null
            );
            this.tokkouIcons.Add(icon);
            this.tokkouGrid.AddChild(icon.transform);
            icon.transform.localScale = new Vector2(this.scale, this.scale);
            // SetIconInfo takes the label key first and the sprite name second.
            icon.SetIconInfo(this.tokkouIconInfos[i].typeName, this.tokkouIconInfos[i].iconName);
        }
    }

    public void SetIcon(bool[] tokkouInfo)
    {
        for (int i = 0; i < 3; i++)
        {
            // Flag index i controls the icon built from tokkouIconInfos[i].
            if (!tokkouInfo[i])
            {
                this.tokkouIcons[i].gameObject.SetActive(false);
            }
            else
            {
                this.tokkouIcons[i].gameObject.SetActive(true);
            }
        }

        this.tokkouGrid.enabled = true;
    }
}

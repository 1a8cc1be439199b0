/*
 * Manages a fixed set of three tokkou type sprites in a grid. CreateIcon must run once before
 * SetIcon. It builds the sprites in the order status, reward, points, and SetIcon shows or hides
 * each one by the flag at the same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class TokkouIconCreater : MonoBehaviour
{
    private readonly string[] tokkouIconNames = new string[]
    {
        "common_tokko_status_icon",
        "common_tokko_reward_icon",
        "common_tokko_points_icon"
    };

    public UIGrid tokkouGrid;
    public UISprite tokkouIconPrefab;
    private List<UISprite> tokkouIconSprites = new List<UISprite>();

    public void CreateIcon()
    {
        // Each call appends three more sprites. SetIcon only touches the first three in the list.
        for (int i = 0; i < 3; i++)
        {
            UISprite icon = ResourceManager.CreateObject<UISprite>(
                this.tokkouIconPrefab.gameObject, null
            );
            this.tokkouIconSprites.Add(icon);
            this.tokkouGrid.AddChild(icon.transform);
            // Scale is set to one after the sprite is added to the grid.
            icon.transform.localScale = Vector3.one;
            this.tokkouIconSprites[i].spriteName = this.tokkouIconNames[i];
        }
    }

    public void SetIcon(bool[] tokkouInfo)
    {
        for (int i = 0; i < 3; i++)
        {
            // tokkouInfo needs at least three entries. Index i matches the sprite order from
            // CreateIcon.
            if (!tokkouInfo[i])
            {
                this.tokkouIconSprites[i].gameObject.SetActive(false);
            }
            else
            {
                this.tokkouIconSprites[i].gameObject.SetActive(true);
            }
        }

        // The grid is enabled only after visibility is set.
        this.tokkouGrid.enabled = true;
    }
}

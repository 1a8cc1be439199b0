using System.Runtime.CompilerServices;
using UnityEngine;

public class TitleAllCacheButton : LanguageUtil
{
    private bool isPlayerData;

    public bool IsExsistPlayerData()
    {
        // A player id of zero is treated as no player data.
        return ed.getPlayerId != 0UL;
    }

    private void Awake()
    {
        this.isPlayerData = this.IsExsistPlayerData();
        this.SetVisible(this.isPlayerData);
    }

    private void SetVisible(bool visible)
    {
        foreach (Transform child in this.transform)
        {
            child.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Polls every frame so the button appears or hides as soon as player data is created or
    /// cleared; visibility is changed only when the state changes.
    /// </summary>
    private void Update()
    {
        if (this.isPlayerData != this.IsExsistPlayerData())
        {
            this.isPlayerData = this.IsExsistPlayerData();
            this.SetVisible(this.isPlayerData);
        }
    }
}

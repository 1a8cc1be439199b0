/*
 * A button that opens the tokkou character list for a stage category. Init shows or hides the
 * button depending on whether that category has tokkou, and stores an optional banner reset. A
 * click recomputes the stage's tokkou characters. If there are none, it shows an expiry dialog
 * that runs the reset, hides the button and then calls the dialog's own action.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class TokkouButton : MonoBehaviour
{
    /// <summary>
    /// Runs at most once per Init, from the expiry dialog callback.
    /// </summary>
    private Action resetStageBanner;

    private ExternalData ed
    {
        get
        {
            return SingleObject<ExternalData>.instance;
        }
    }

    private CommonManager cm
    {
        get
        {
            return SingleObject<CommonManager>.instance;
        }
    }

    public void Init(GameConfig.StageCategory _category, Action _resetStageBanner = null)
    {
        this.resetStageBanner = _resetStageBanner;
        // When the category has no tokkou the button is hidden, but the callback stays stored.
        if (this.ed.IsExistTokkou(_category))
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
            return;
        }
    }

    public void OnClickTokkouButton()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(
            AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false
        );
        // Recomputed on every click, so an expiry after Init still reaches the dialog branch.
        this.ed.tokkouCharaInStage = this.ed.GetTokkouCharaInStage();
        if (this.ed.tokkouCharaInStage.Count == 0)
        {
            this.cm.OpenConfirmDialog(
                CommonManager.ConfirmDialogType.ExpiredTokkou,
                new Action<Action>(
                    (Action dialog) =>
                    {
                        // Cleared after it runs so a second expiry cannot fire it again.
                        if (this.resetStageBanner != null)
                        {
                            this.resetStageBanner();
                            this.resetStageBanner = null;
                        }

                        this.gameObject.SetActive(false);
                        // Action supplied by OpenConfirmDialog. It is called after the button is
                        // hidden.
                        dialog();
                    }
                ),
                new object[] {
                    false
                }
            );
        }
        else
        {
            // Opened only when at least one tokkou character remains.
            this.cm.OpenTokkouCharaListWithDetail(true);
        }
    }
}

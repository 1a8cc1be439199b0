/*
 * Stores a tab's label, click callback and badge state, writes the label on the next Update and
 * calls the callback when the tab is clicked.
 */
using UnityEngine;
using System;

public class NekobaaTabButton : MonoBehaviour
{
    public int index;
    public CommonButtonSetting buttonSetting;
    public GameObject badgeObject;

    //文字列をセットしたかどうか.
    bool isSetup = false;
    //ラベルテキスト.
    string labelText;
    //クリック時のコールバック.
    Action onClickCallBack;

    //アイコン文字列をセットする.
    public void SetState(string text, Action callback = null, bool isBadgeEnable = false)
    {
        labelText = text;
        onClickCallBack = callback;
        badgeObject.SetActive(isBadgeEnable);
        isSetup = true;
    }

    public void Update()
    {
        // The flag makes the label be written once per SetState call, on the Update after it.
        if (isSetup == false)
        {
            return;
        }
        if (buttonSetting != null)
        {
            buttonSetting.SetLabelText(labelText);
        }
        isSetup = false;
    }

    //クリック時の処理.
    public void OnClick()
    {

        // With a null callback a click only starts the collider wait.
        StartCoroutine(SingleObject<CommonManager>.instance.pageManager.dataPageCommon.WaitCollider());
        //コールバック処理の呼び出し.
        if (onClickCallBack != null)
        {
            onClickCallBack();
        }
    }
}

/*
 * Enables or greys out a play-mode button depending on whether the given stage meets its
 * serialized condition. When it does not, the first child BoxCollider is disabled and every child
 * widget, inactive ones included, is tinted gray.
 */
using UnityEngine;
public class MissionPlayModeButton : MonoBehaviour
{
    [SerializeField]
    private StageEnum.Condition m_PlayMode;

    public void SetEnable(StageData stageData)
    {
        SetEnable(StageEnum.IsCondition(stageData, m_PlayMode, m_PlayMode));
    }

    private void SetEnable(bool isEnable)
    {
        var boxCollider = GetComponentInChildren<BoxCollider>(true);
        if (boxCollider != null)
        {
            boxCollider.enabled = isEnable;
        }
        var widgetArray = GetComponentsInChildren<UIWidget>(true);
        var color = isEnable ? Color.white : Color.gray;
        foreach (var widget in widgetArray)
        {
            widget.color = color;
        }
    }
}

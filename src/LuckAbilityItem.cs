/*
 * Hands the finish callback to the first switching element, in list order, that is active, has an
 * active parent and accepts it; inactive elements, and all checked after that, get null instead.
 */
using UnityEngine;

public class LuckAbilityItem : NoticeItem
{
    public static readonly int LuckUpIndex;
    public static readonly int AbilityUpIndex = 2;

    public LuckAbilityItem()
    {
    }

    public override void SetOnFinishedOneItem(EventDelegate callback)
    {
        bool flag = false;
        foreach (SwitchingUIBase base2 in this.switchingUI)
        {
            if (base2.gameObject.activeSelf && base2.gameObject.transform.parent.gameObject.activeSelf && !flag)
            {
                if (base2.SetOnFinishedPosition(callback))
                {
                    flag = true;
                }
            }
            else
            {
                base2.SetOnFinishedPosition(null);
            }
        }
    }
}

/*
 * Fills a fixed array of AbilityIcon slots from a unit's ability list. OnUpdate sets AbilityCount
 * and gives up with a logged error if the unit has more abilities than there are slots. Otherwise
 * it fills the first AbilityCount slots, tints those below the given level as learned, and empties
 * the remaining slots. The three-argument SetMember then makes the slots between the current and
 * the next level flash. Subclasses read AbilityCount and the indexer to work with the filled
 * slots.
 */
using UnityEngine;

public class AbilityIconManager : MonoBehaviour
{
    //===============================================================================
    // The array of AIbity icon.
    //===============================================================================
    [SerializeField]
    protected AbilityIcon[] m_AbilityIcons = null;

    //===============================================================================
    // Property
    //===============================================================================
    protected int AbilityCount { get; set; }

    //===============================================================================
    // Public Function
    //===============================================================================
    public void SetMember(Unit memberInfo , uint abilityLevel)
    {
        // Fills the slots without any flashing.
        OnUpdate(memberInfo , abilityLevel);
    }

    public void SetMember(Unit memberInfo, uint curAbilityLevel, uint afterAbilityLevel)
    {
        // Nothing flashes if the ability count did not fit into the slots.
        if (!OnUpdate(memberInfo, curAbilityLevel))
            return;

        // The upper bound is capped at the filled slots. For example, with 5 abilities, current
        // level 2 and next level 8, slots 2, 3 and 4 flash.
        afterAbilityLevel = (uint)Mathf.Min(afterAbilityLevel, AbilityCount);
        // If the next level is not above the current level, the loop does not run and nothing
        // flashes.
        for (int i = (int)curAbilityLevel ; i < (int)afterAbilityLevel ; i++)
        {
            this[i].SetFlashAnimation(true);
        }
    }

    //===============================================================================
    // Private Function.
    //===============================================================================
    private bool OnUpdate(Unit memberInfo, uint abilityLevel)
    {
        // AbilityCount is assigned before the check, so it keeps the unit's count even when the
        // check fails.
        AbilityCount = (int)memberInfo.abilityCount;
        if (AbilityCount > IconCount)
        {
            CYSAREX.DebugUtility.LogError(
                GetType()
                , "Ability Count Is Overflow"
                , CYSAREX.DebugUtility.ERROR_TYPE.OutOfException);
            return false;
        }

        for (int i = 0; i < AbilityCount; i++)
        {
            var externalData = SingleObject<ExternalData>.instance;

            AbilitySkill abilitySkill 
                = externalData.GetAbilitySkill(memberInfo.abilityID[i]);

            //ここで上に乗ったアニメーションを削除
            this[i].ResetAnimation();
            // A slot counts as learned when its index is below the level. For example, level 2
            // marks slots 0 and 1 as learned.
            this[i].SetAbility(abilitySkill , i < (int)abilityLevel);
        }

        // Slots past the ability count are emptied, so icons from a previous unit do not remain.
        for (int i = AbilityCount; i < IconCount; i++)
        {
            this[i].Eject();
        }

        return true;
    }

    //===============================================================================
    // Property.
    //===============================================================================
    protected int IconCount
    {
        get
        {
            return m_AbilityIcons.Length;
        }
    }

    protected AbilityIcon this[int indexer]
    {
        get
        {
            return m_AbilityIcons[indexer];
        }
    }
}

/*
 * Shows one ability skill as a sprite in a UI slot. SetAbility stores the skill, looks up its
 * sprite name through ExternalData and shows the sprite, tinted by whether the skill is learned;
 * Eject clears the skill and hides the sprite. A flashing effect swaps any earlier TweenColor on
 * this GameObject for a new one, and ResetAnimation removes it. The properties expose the sprite's
 * state, size and scale and the slot's position, so a manager can lay out hit areas and popups.
 */
using UnityEngine;

public class AbilityIcon : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Icon = null;

    [SerializeField]
    private TweenPosition m_Tween = null;

    /// <summary>
    /// This may be set in the inspector, but SetColorAnimation replaces it at runtime with a
    /// component it adds to this GameObject.
    /// </summary>
    [SerializeField]
    private TweenColor m_ColorAnim = null;

    /// <summary>
    /// This is null while the slot is empty, and GetName and Ability read it.
    /// </summary>
    private AbilitySkill m_AbilitySkill;
    //===============================================================================
    // Public Function.
    //===============================================================================
    public void Eject()
    {
        ResetAbility();
    }

    public void SetFlashAnimation(bool enable)
    {
        // Cycles the tint from the not-learned colour to the learned colour over 0.8 seconds.
        SetColorAnimation(
            enable
            , ExternalData.COLOR_ABILITY_NOT_LEARN
            , ExternalData.COLOR_ABILITY_LEARN
            , 0.8f);
    }

    //===============================================================================
    // Private Function.
    //===============================================================================
    private void SetColorAnimation(bool enable, Color from, Color to, float speed)
    {
        // The old tween is removed before a new one is added. Unity's Destroy only takes effect at
        // the end of the frame, so for that frame both components exist.
        DestroyColorAnimation();

        m_ColorAnim = gameObject.AddComponent<TweenColor>();
        m_ColorAnim.from = from;
        m_ColorAnim.to = to;
        m_ColorAnim.duration = speed;
        // Restarts the tween from the 'from' colour.
        m_ColorAnim.ResetToBeginning();
    }

    private void DestroyColorAnimation()
    {
        // Unity's overloaded null check also treats a component that was already destroyed as
        // null.
        if (m_ColorAnim != null)
        {
            Destroy(m_ColorAnim);
        }
    }

    /// <summary>
    /// Shows the sprite first, then applies the learned or not-learned tint to it.
    /// </summary>
    public virtual void SetAbility(AbilitySkill abilitySkill, bool isLearn)
    {
        SetAbility(abilitySkill);
        SetLearn(isLearn);
    }

    protected virtual void ResetAbility()
    {
        m_AbilitySkill = null;

        ResetIcon();
    }

    private void SetAbility(AbilitySkill abilitySkill)
    {
        m_AbilitySkill = abilitySkill;

        // abilitySkill must not be null, because its iconType is read here.
        string spriteName = SingleObject<ExternalData>.instance
                                                      .GetAbilityIconName(abilitySkill.iconType);
        SetIcon(spriteName);
    }

    private void SetLearn(bool isLearn)
    {
        m_Icon.color = isLearn ?
            ExternalData.COLOR_ABILITY_LEARN
            : ExternalData.COLOR_ABILITY_NOT_LEARN;
    }

    private void ResetIcon()
    {
        // Only hides the sprite. The old spriteName stays, and IsEnable becomes false.
        m_Icon.enabled = false;
    }

    private void SetIcon(string spriteName)
    {
        m_Icon.enabled = true;
        m_Icon.spriteName = spriteName;
    }

    public string GetName()
    {
        // An empty slot returns an empty string, not null.
        if (m_AbilitySkill == null)
            return string.Empty;

        return m_AbilitySkill.nameLangId;
    }

    public void OnSelect()
    {
        // The select tween is optional.
        if (m_Tween != null)
        {
            // Rewinding first makes each new selection replay the tween from its start.
            m_Tween.ResetToBeginning();
            m_Tween.Play(true);
        }
    }
    
    public void OnUnSelect()
    {
    }

    public void ResetAnimation()
    {
        DestroyColorAnimation();
    }

    //===============================================================================
    // Property.
    //===============================================================================
    public bool IsEnable
    {
        get
        {
            return m_Icon.enabled;
        }
    }

    public Vector3 LocalPosition
    {
        get
        {
            return transform.localPosition;
        }
    }

    public Vector3 Scale
    {
        get
        {
            return m_Icon.transform.localScale;
        }
    }

    public float IconWidth
    {
        get
        {
            return m_Icon.width;
        }
    }

    public float IconHeight
    {
        get
        {
            return m_Icon.height;
        }
    }

    public AbilitySkill Ability
    {
        get
        {
            return m_AbilitySkill;
        }
    }
}

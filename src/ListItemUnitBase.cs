/*
 * Base list row for a unit that shows its parameters and can lazily build a unit icon under an
 * anchor. Awake collects the sprites, labels and colliders below changeLocationEnable once, and
 * SetChangePositionState later tints and toggles exactly those. ResetState blanks the parameter
 * labels, and subclasses can extend it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListItemUnitBase : LanguageUtil
{
    public int locaionId;

    public GameObject iconBasePrefab;
    public GameObject unitIconTexturePrefab;
    public GameObject unitIconAnchor;
    public UnitIconBase unitIconBase;

    public GameObject ParamterParent;
    public GameObject OtherParent;

    public GameObject connectSkillNoticeObj;

    public UILabel CostValue;
    public UILabel HpValue;
    public UILabel AttackValue;
    public UILabel ReachValue;
    public UILabel LuckValue;
    public UILabel speedValue;
    public UISprite ParameterBg;
    public UILabel DetailValue;
    public UISprite DetailBg;

    public Transform changeLocationEnable;
    public List<UISprite> enableSprites = new List<UISprite>();
    public List<UILabel> enableLabels = new List<UILabel>();
    public List<BoxCollider> enableColliders = new List<BoxCollider>();

    public void Awake()
    {
        // Iterating a Transform visits its direct children, and GetComponentsInChildren adds each
        // child's own active components and its nested ones. Anything added later, or inactive at
        // Awake, is left out of the lists.
        foreach (Transform trn in changeLocationEnable)
        {
            foreach (UISprite sptite in trn.GetComponentsInChildren<UISprite>()) enableSprites.Add(sptite);
            foreach (UILabel label in trn.GetComponentsInChildren<UILabel>()) enableLabels.Add(label);
            foreach (BoxCollider collider in trn.GetComponentsInChildren<BoxCollider>()) enableColliders.Add(collider);
        }
    }

    public void CreateUnitIcon(int _index)
    {
        // The guard builds the icon only once, so later calls leave the existing one untouched.
        if (unitIconBase == null)
        {
            GameObject iconBaseObj = Instantiate(iconBasePrefab) as GameObject;
            this.connectSkillNoticeObj = iconBaseObj;
            Transform iconBaseObjTrs = iconBaseObj.transform;
            iconBaseObjTrs.parent = unitIconAnchor.transform;
            // Assigning parent keeps the world transform, so local position and scale are reset to
            // make the icon sit exactly on its parent.
            iconBaseObjTrs.localPosition = Vector3.zero;
            iconBaseObjTrs.localScale = Vector3.one;
            unitIconBase = iconBaseObj.GetComponent<UnitIconBase>();
            GameObject unitIconTexInst = Instantiate(unitIconTexturePrefab) as GameObject;
            Transform unitIconTexInstTrs = unitIconTexInst.transform;
            unitIconTexInstTrs.parent = iconBaseObjTrs;
            unitIconTexInstTrs.localScale = Vector3.one;
            unitIconTexInstTrs.localPosition = Vector3.zero;
            unitIconBase.iconTexture = unitIconTexInst.GetComponent<UITexture>();
            unitIconBase.boxCollider.isTrigger = true;
            unitIconBase.name = locaionId.ToString();
        }
    }

    public void SetChangePositionState(bool _isEnable)
    {
        // Disabled means a gray tint and no colliders, so those parts can't be clicked.
        foreach (UISprite sprite in enableSprites) sprite.color = _isEnable ? Color.white : Color.gray;
        foreach (UILabel label in enableLabels) label.color = _isEnable ? Color.white : Color.gray;
        foreach (BoxCollider collider in enableColliders) collider.enabled = _isEnable;
    }

    public virtual void ResetState()
    {
        CostValue.text = "-";
        HpValue.text = "-";
        AttackValue.text = "-";
        ReachValue.text = "-";
        LuckValue.text = "-";
        // speedValue is optional and Unity's null check skips it when it is unassigned. The other
        // labels must be set.
        if (speedValue) speedValue.text = "-";
    }

}

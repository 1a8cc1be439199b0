/*
 * Shows a unit's card art and attaches a particle object and card effects to it. Initialize gives
 * the card texture its own material at a fixed 1331 × 1331 size. The longer overloads also create
 * the particle object once, initialise it against the card texture, and fetch the card effects for
 * the unit; those effects are enabled only while a texture is present. CreateTrimmingStructure and
 * ReflectTrimming place the card inside a wrapper object so that trimming offsets and scale act
 * locally.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitCardBase : MonoBehaviour
{
    public UITexture cardTexture;
    public UnitParticle unitParticle { get; private set; }

    List<UITexture> effects = new List<UITexture>();
    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	
	public void Initialize(Texture2D _textrue) {
        cardTexture.mainTexture = _textrue;
		// Each call creates a new material for the texture, and ClearTextrue destroys it.
		cardTexture.material = ResourceManager.CreateMaterial(_textrue);
		cardTexture.width = 1331;
		cardTexture.height = 1331;
		EnabledEffect(cardTexture.mainTexture != null);
    }

	public void Initialize(Texture2D _textrue, uint _unitId, int _cardImageId, bool isPreCached, System.Action callback = null) {
		CreateParticle();
        Initialize(_textrue);
		// The callback runs after the texture is set but before the particle is initialised
		// against it.
		if (callback != null) { callback(); }
        unitParticle.Initialize(_unitId, _cardImageId, cardTexture, isPreCached);
        SetEffect(_unitId);
    }

	public void Initialize(Texture2D _textrue, uint _unitId, int _cardImageId, bool isPreCached, float _stencilId) {
		CreateParticle();
		Initialize(_textrue);
		unitParticle.Initialize(_unitId, _cardImageId, cardTexture, isPreCached, _stencilId);
		SetEffect(_unitId);
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public void OnDestroy()
	{
		DestroyParticle();
	}

	public void ClearTextrue() {
		cardTexture.mainTexture = null;
		// Destroys the material Initialize created. After this cardTexture is null, so only the
		// null-checked methods remain usable.
		DestroyImmediate(cardTexture.material);
		cardTexture.material = null;
		cardTexture = null;
		EnabledEffect(false);
	}

	/// <summary>
	/// トリミングする為の中継構造を作る
	/// </summary>
	/// <returns>The trimming hierarchy.</returns>
	public GameObject CreateTrimmingStructure() {

		// Inserts a new object between the card and its parent at zero position and unit scale, so
		// that ReflectTrimming's offsets and scale act within this wrapper.
		GameObject parent = new GameObject();
		parent.layer = gameObject.layer;
		
		if (transform.parent != null) {
			parent.transform.SetParent(transform.parent);
			parent.transform.localPosition = Vector3.zero;
			parent.transform.localScale = Vector3.one;
		}

		transform.SetParent(parent.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;

		return parent;
	}

	/// <summary>
	/// ドット絵準拠に座標移動とスケール
	/// </summary>
	public void MakePixelPerfect() {
		if (cardTexture) {
			cardTexture.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// トリミング設定
	/// </summary>
	/// <param name="trimming">Trimming.</param>
	public void ReflectTrimming(DataCardTrimming trimming) {	
		if (cardTexture) {
			cardTexture.MakePixelPerfect();
		}
		transform.localPosition = trimming.GetPosition();
		transform.localScale = trimming.GetScalef();
	}

    public void CreateParticle() {
        if (unitParticle == null) {
            unitParticle = new GameObject().AddComponent<UnitParticle>();

			//親をセット
			Transform t = unitParticle.gameObject.transform;
			if (transform.parent) {
				// The particle object becomes a sibling of the card rather than a child, so
				// trimming changes to the card's local transform do not move it.
				t.parent = transform.parent;
			}
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
		}
    }

    public void DestroyParticle()
    {
        if (unitParticle != null) {
            unitParticle.DeleteParticle();
            GameObject.DestroyObject(unitParticle.gameObject);
            unitParticle = null;
        }
    }
    
    void SetEffect(uint unitId) {
        // Replaces the effect list with the one the effect manager built for this unit on the card
        // texture.
        effects = SingleObject<MIROVIA.NGUI.Effect.Resource.NGUIEffectResourceManager>.instance.SetCardEffect(unitId, cardTexture);
        EnabledEffect(cardTexture.mainTexture != null);
    }

    void EnabledEffect(bool enabled) {
        foreach (UITexture effect in effects) {
            if (effect) {
                effect.enabled = enabled;
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;
using SpriteToParticlesAsset;

/// <summary>
/// ユニットカードのパーティクル: the TtP particles of the card image, made from the card texture
/// </summary>
public class UnitParticle : MonoBehaviour
{
	private List<TextureToParticles> particles = new List<TextureToParticles>();
	private uint unitId;
	private float stencilId;

	public void Initialize(uint _unitId, int _cardImageId, UITexture _cardTexture, bool _isPreCached)
	{
		Initialize(_unitId, _cardImageId, _cardTexture, _isPreCached, 0f);
	}

	/// <summary>
	/// Makes one particle for each TtP data of the card image whose card data is loaded.
	/// </summary>
	public void Initialize(uint _unitId, int _cardImageId, UITexture _cardTexture, bool _isPreCached, float _stencilId)
	{
		DeleteParticle();
		unitId = _unitId;
		stencilId = _stencilId;

		List<TtPData> ttpDatas;
		if (!SingleObject<ResourceManager>.instance.ttpDatas.TryGetValue(_cardImageId, out ttpDatas))
		{
			return;
		}
		TtPCard card = SingleObject<TtPResourceManager>.instance.GetTtPCard(_cardImageId);
		if (card == null || !card.CheckCardPixels())
		{
			return;
		}
		foreach (TtPData ttpData in ttpDatas)
		{
			TtPUtils.CreateParticle(ttpData.TtPParameter, _cardTexture, card, transform, _isPreCached, (ttp, material) =>
			{
				if (ttp == null)
				{
					return;
				}
				ttp.Reinitialize();
				ttp.Play();
				particles.Add(ttp);
			});
		}
	}

	public void DeleteParticle()
	{
		foreach (TextureToParticles ttp in particles)
		{
			if (ttp != null)
			{
				Destroy(ttp.gameObject);
			}
		}
		particles.Clear();
	}
}

using SpriteToParticlesAsset;

/// <summary>
/// TtP(テクスチャをパーティクルに)データ: the particle effect of one card image
/// </summary>
[System.Serializable]
public class TtPData
{
	[System.Serializable]
	public class Parameter
	{
		public string ParticleName;
		public TtPType TtPType;
		// Texture names, by TtPAddParameter / TtPAlphaParameter / TtPBlurParameter
		public string[] TypeParameters = new string[0];
	}

	public int CardImageId;
	public Parameter TtPParameter = new Parameter();
}

/*
 * Copies the camera image through renderMat when one is set, else straight through;
 * InitDangerMaterial only destroys and clears renderMat.
 */
using UnityEngine;

/// <summary>
/// 対戦下で使うポストエフェクト
/// </summary>
public class BattlePostEffect :  MonoBehaviour
{
    Material renderMat;

	void ResetMaterial()
	{
		//再構築
		if (this.renderMat) {
			Destroy (this.renderMat);
		}
		this.renderMat = null;
	}

	public void InitDangerMaterial()
	{
		this.ResetMaterial();	//再構築
	}

	void OnRenderImage(RenderTexture src, RenderTexture dest)
	{
		if(!this.renderMat)
		{
			Graphics.Blit(src, dest);
			return;
		}

		Graphics.Blit(src, dest, this.renderMat);
	}
}

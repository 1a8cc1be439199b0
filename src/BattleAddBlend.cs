/*
 * Gives each listed sprite a child UITexture that uses the add/subtract blend shader, and switches
 * every pair together whenever the public blend flag changes: on means a white base sprite under
 * an overlay at that sprite's alpha, off means the base's original color with the overlay hidden.
 */
using UnityEngine;
using GameBattle;

using System.Collections.Generic;


// 減算加算合成ブレンド

public class BattleAddBlend : MonoBehaviour {

    [SerializeField] Shader shader;
    [SerializeField] UISprite[] sprites = new UISprite[0];
    [SerializeField] List<float> addAlphas = new List<float>();
    int len;

    UITexture[] blends;
    Color[] baseColors;

    public float blendAlpha = 0.5f;

    bool _blend;
    public bool blend;

	void Start () {
	    if(shader == null)
	        shader = Shader.Find("Custom/NT/MinusAddBlend Colored");

        len = sprites.Length;
        if(len == 0){
            // With no sprites there is nothing to drive, so the component removes itself and
            // Update never runs.
            Destroy(this);
            return;
        }
        blends = new UITexture[len];
        baseColors = new Color[len];

        // Pads addAlphas with blendAlpha so every sprite index has an overlay alpha. Entries
        // already set in the inspector are kept.
        for(int i = addAlphas.Count; i < len; i++)
            addAlphas.Add(blendAlpha);

        for(int i = len - 1; 0 <= i; i--)
            if(sprites[i])
            {
                var blend = blends[i] = new GameObject( "add" , typeof( UITexture )).GetComponent<UITexture>();
                GameUtility.SetAddTextureChild( sprites[i] , blend , shader );

                baseColors[i] = sprites[i].color;
            }
    }
	
	void Update () {
	    // _blend holds the last state applied, so colors are rewritten only on the frame the flag
	    // flips.
	    if(_blend != blend)
        {
            _blend = blend;

            for(int i = len - 1; 0 <= i; i--){
                if(!sprites[i] || !blends[i])
                    continue;
                sprites[i].color = !blend ? baseColors[i] : Color.white;
                blends[i].alpha = !blend ? 0 : addAlphas[i];
            }
        }
	}
}

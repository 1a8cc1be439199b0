/*
 * Holds the option sets for an NGUI effect shader: how colors blend, how UVs scroll and are
 * transformed, and the names of the tunable properties. Property members keep a leading underscore
 * and fall into four groups, listed in the order Blend1, Blend2, Blur, Blend3.
 */
using MIROVIA.NGUI.Effect.Import;
using System;
using UnityEngine;

namespace MIROVIA.NGUI.Effect {
    /// <summary>
    /// カラー合成
    /// </summary>
    public enum BlendType
    {
        /// <summary>
        /// 合成
        /// </summary>
        Mix,

        /// <summary>
        /// 加算
        /// </summary>
        Add,

        /// <summary>
        /// 乗算
        /// </summary>
        Mul,

        /// <summary>
        /// 減算
        /// </summary>
        Sub,
    }

    public enum UVScroll
    {
        Linear,
        Sin,
        Cos,
        SinArea,
        CosArea,
        Random,
    }

    public enum UVType
    {
        Default,
        Polar,
        Rotate,
        Animation,
    }

	public enum Property
	{
		_Uv_TS,
		_Mask,
		_Mask_Scale,

		_Blend1_UVTrans,
		_Blend1_UVScroll,
		_Blend1_Effect,
		_Blend1_Blink,
		_Blend1_Blend,
		_Blend1_Color1,
		_Blend1_Color2,

		_Blend2_UVTrans,
		_Blend2_UVScroll,
		_Blend2_Effect,
		_Blend2_Blink,
		_Blend2_Blend,
		_Blend2_Color1,
		_Blend2_Color2,

		_Blur_UVTrans,
		_Blur_UVScroll,
		_Blur_Effect,
		_Blur_Blink,
		/// <summary>
		/// The Blur group has Distortion in place of the Blend and two Color entries, so it is
		/// shorter and positions do not line up across groups.
		/// </summary>
		_Blur_Distortion,

		_Blend3_UVTrans,
		_Blend3_UVScroll,
		_Blend3_Effect,
		_Blend3_Blink,
		_Blend3_Blend,
		_Blend3_Color1,
		_Blend3_Color2,
	}

}
//  end of file(100行ごとの目安線)

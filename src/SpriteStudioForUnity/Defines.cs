/*
 * Holds SpriteStudio animation definitions: quad vertex slots, part sorting, part kinds, bounds,
 * color and alpha blend modes and the inheritance source. Explicit values pin each member's
 * number.
 */
using UnityEngine;

namespace SpriteStudioForUnity
{
		public enum VertexNo : int
		{
			LeftBottom = 0,
			RightBottom = 1,
			RightTop = 2,
			LeftTop = 3,

			Center = 4,

			/// <summary>
			/// Triangle4Count is 5 and Triangle2Count is 4, matching four corners plus center and
			/// four corners alone. Triangle2Count shares 4 with Center, so Enum.ToString on 4 may
			/// return either name.
			/// </summary>
			Triangle4Count = 5,
			Triangle2Count = 4,
		}

		public enum PartSortMode : int
		{
			Prio = 0,
		}

		// AnimeData Define
		/// <summary>
		/// パーツの種別
		/// </summary>
		public enum PartType
		{
			Null = 0,		// 基準となる親パーツ。描画処理は行わない。
			Normal = 1,		// 通常のパーツ。
		}

        public enum PartBoundsType
        {
            None    = 0,
            Circle  = 1,
        }

        /// <summary>
        /// Sub is 2 and Mul is 3 here, the reverse of the implicit order in MIROVIA BlendType, so
        /// values cannot be cast directly between the two enums.
        /// </summary>
        public enum ColorBlendType
		{
			Mix = 0,
			Add = 1,
			Sub = 2,
			Mul = 3,
		}

		public enum ColorBlendTarget
		{
			Whole = 0,
			Vertex = 1,
		}

		/// <summary>
		///  アルファブレンド種別
		///  半透明部分の描き方。この設定によって半透明部分の下地の色と計算して最終的な色が決定される。
		///  Mix半透明の上下関係により自然に馴染むが、半透明の上下関係によって絵が変わってしまう。
		///  Add背景を明るくする加算ブレンド。
		///  Sub背景を黒くする減産ブレンド。
		///  Mul背景を暗くする乗算ブレンド。
		///  Nop定義上は別のブレンド方式として存在するが、実質Mixと同じとして処理されている。
		/// </summary>
		public enum PartAlphaBlendType
		{
			Mix = 0,
			Add = 1,
			Sub = 2,
			Mul = 3,
			Nop = 4,
		}

		public enum PartInheritType
		{
			Parent = 0,
			Self = 1,
		}
}

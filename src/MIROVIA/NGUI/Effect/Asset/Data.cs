using System;
using System.Collections.Generic;
using UnityEngine;

namespace MIROVIA.NGUI.Effect.Asset
{
    /// <summary>
    /// One NGUI effect: the file names of its mask, blend and blur textures and its shader
    /// properties.
    /// </summary>
    [Serializable]
    public class Data
    {
        /// <summary>
        /// Shader property values keyed by Property name.
        /// </summary>
        [Serializable]
        public class Param
        {
            public Dictionary<string, Vector4> values = new Dictionary<string, Vector4>();

            public Param Clone
            {
                get
                {
                    Param clone = new Param();
                    clone.values = new Dictionary<string, Vector4>(values);
                    return clone;
                }
            }
        }

        public string mask;
        public string blend1;
        public string blend2;
        public string blend3;
        public string blur;
        public Param param = new Param();
    }
}

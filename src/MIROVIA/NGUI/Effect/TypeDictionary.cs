using System.Collections.Generic;
using MIROVIA.NGUI.Effect.Import;

namespace MIROVIA.NGUI.Effect
{
    /// <summary>
    /// A table with one entry per effect asset type.
    /// </summary>
    public class TypeDictionary<T> : Dictionary<AssetType, T>
    {
    }
}

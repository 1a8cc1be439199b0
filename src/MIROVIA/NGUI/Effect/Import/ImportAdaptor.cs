/*
 * Asset categories, and the adaptor interface that reports a bundle directory, packing state and
 * bundle suffix.
 */
namespace MIROVIA.NGUI.Effect.Import {
    public enum AssetType
    {
        Card,
        Icon,
        UX,
    }

    public interface ImportAdaptor
    {
        string GetBundleDir();
        bool IsPacking { get; }
        string bundleSuffix { get; }
    }
}

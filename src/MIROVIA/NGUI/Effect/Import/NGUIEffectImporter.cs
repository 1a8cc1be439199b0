namespace MIROVIA.NGUI.Effect.Import
{
    /// <summary>
    /// Where the effect textures are: one bundle a texture, blend and blur textures under
    /// "nguieffect/blend/", masks under "nguieffect/mask/&lt;type&gt;/", e.g.
    /// "nguieffect/blend/blend_001.png".
    /// </summary>
    public static class NGUIEffectImporter
    {
        private class Adaptor : ImportAdaptor
        {
            private string bundleDir;

            public Adaptor(string _bundleDir)
            {
                bundleDir = _bundleDir;
            }

            public string GetBundleDir() { return bundleDir; }
            public bool IsPacking { get { return false; } }
            public string bundleSuffix { get { return ".png"; } }
        }

        public static ImportAdaptor GetBlendImport()
        {
            return new Adaptor("nguieffect/blend");
        }

        public static ImportAdaptor GetMaskImport(AssetType type)
        {
            return new Adaptor("nguieffect/mask/" + type.ToString().ToLower());
        }
    }
}

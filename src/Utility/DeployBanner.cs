/*
 * Caches banner images as files on disk and loads them back as textures on demand. The generic
 * DeployBanner keeps an in-memory map from key to a Banner object; Cache writes the encoded bytes
 * to a file named by an HMAC-SHA256 hex digest of the key inside a per-type directory, and
 * GetTexture later reads, decodes and loads that file once, keeping the texture until Free. Each
 * Banner subclass supplies a matching encode and decode pair chosen by DeployBanner.Type. The
 * static DeleteAllBannerFile removes the shared Banner directory for every type at once.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utility
{
    public static class DeployBanner
    {
        public enum Type
        {
            Default,    // 난독 없음
            Obfuscate,  // ObfuscatedText
            Reverse,    // 역순
            Entangle,
        }

        public const string BANNER_DIR = "Banner";

        public static void DeleteAllBannerFile()
        {
            var dirPath = string.Format("{0}/{1}", FileUtility.AssetBundle.CachePath(), BANNER_DIR);
            if (Directory.Exists(dirPath))
            {
                Directory.Delete(dirPath, true);
            }
        }
    }

    public class DeployBanner<keyT>
    {
        #region Banner
        abstract class Banner
        {
            Texture2D texture;
            /// <summary>
            /// Set when the texture fell back to the shared white texture, so Free knows not to
            /// destroy it.
            /// </summary>
            bool errorBanner;

            protected abstract byte[] EncodeBin(byte[] data);
            protected abstract byte[] DecodeBin(byte[] data);
            string fileName = string.Empty;
            string path = string.Empty;
            Vector2 size = Vector2.zero;

            protected Banner()
            {
            }

            public void Setup(string directory, string fileName, Vector2 size, byte[] bytes)
            {
                this.fileName = fileName;
                this.size = size;
                // The file name is the 64-character hex digest of fileName, not fileName itself;
                // the directory must already exist, which Cache ensures.
                this.path = string.Format("{0}/{1}", directory, DeployBanner<keyT>.ConvertSh256Hex(fileName));

                File.WriteAllBytes(path, EncodeBin(bytes));
            }

            public bool IsCache()
            {
                return File.Exists(path);
            }

            public Texture2D GetTexture()
            {
                // Returns the texture already held, so the file is read and decoded at most once
                // per Banner until Free.
                if (texture)
                {
                    return texture;
                }

                errorBanner = false;
                if (!IsCache())
                {
                    texture = Texture2D.whiteTexture;
                    errorBanner = true;
                    return texture;
                }

                // Any read, decode or image load failure is caught and replaced by the white
                // texture rather than passed on.
                try
                {
                    texture = new Texture2D((int)size.x, (int)size.y);
                    texture.LoadImage(DecodeBin(File.ReadAllBytes(path)));
                    texture.name = fileName;
                    texture.Apply();
                }
                catch (System.Exception)
                {
                    texture = Texture2D.whiteTexture;
                    errorBanner = true;
                }

                return texture;
            }

            public void Free()
            {
                if (!errorBanner && texture)
                {
                    GameObject.Destroy(texture);
                }
                texture = null;
            }
        }
        // Banner
        class Default : Banner
        {
            public Default()
            {
            }

            protected sealed override byte[] EncodeBin(byte[] data)
            {
                return data;
            }

            protected sealed override byte[] DecodeBin(byte[] data)
            {
                return data;
            }
        }
        // Obfuscate
        class Obfuscate : Banner
        {
            public Obfuscate()
            {
            }

            protected sealed override byte[] EncodeBin(byte[] data)
            {
                return ObfuscatedText.EncodeFromBin(data);
            }
            protected sealed override byte[] DecodeBin(byte[] data)
            {
                return ObfuscatedText.DecodeToBin(data);
            }
        }
        // Reverse
        class Reverse : Banner
        {
            public Reverse()
            {
            }

            protected sealed override byte[] EncodeBin(byte[] data)
            {
                // Reversing twice restores the original order, so encode and decode are the same
                // operation.
                return data.Reverse<byte>().ToArray();
            }
            protected sealed override byte[] DecodeBin(byte[] data)
            {
                return data.Reverse<byte>().ToArray();
            }
        }
        // Entangle
        class Entangle : Banner
        {
            short seed;

            public Entangle()
            {
            }

            protected sealed override byte[] EncodeBin(byte[] data)
            {
                // A fresh seed is drawn for each encode and kept only in this instance, so the
                // file can be decoded only through the Banner that wrote it.
                seed = (short)UnityEngine.Random.Range(0, short.MaxValue);
                return this.Convert(data);
            }
            protected sealed override byte[] DecodeBin(byte[] data)
            {
                return this.Convert(data);
            }

            byte[] Convert(byte[] data)
            {
                // XOR is its own inverse, so the same routine encodes and decodes. The array is
                // changed in place in groups of four bytes; with seed 0x1234 the bytes of a group
                // are XORed with 0x34, 0x23, 0x12 and 0x01.
                for (int i = 0; i < data.Length - 4; i += 4)
                {
                    data[i + 0] ^= (byte)(seed >> 0);
                    data[i + 1] ^= (byte)(seed >> 4);
                    data[i + 2] ^= (byte)(seed >> 8);
                    data[i + 3] ^= (byte)(seed >> 12);
                }

                return data;
            }
        }
        #endregion

        public DeployBanner(string typeName)
        {
            // The type name is hashed once here and later becomes the last part of the cache
            // directory path.
            this.typeName = DeployBanner<keyT>.ConvertSh256Hex(typeName);
        }

        static string ConvertSh256Hex(string fileName)
        {
            // A fixed HMAC key makes the digest deterministic, so the same name maps to the same
            // file across calls and runs; each of the 32 hash bytes becomes two lower-case hex
            // digits.
            var key = new HMACSHA256(UTF8Encoding.UTF8.GetBytes("0"));

            // Convert BYTE
            Byte[] bytes = UTF8Encoding.UTF8.GetBytes(fileName);

            // Get HASH BYTE
            Byte[] hash = key.ComputeHash(bytes);
            StringBuilder builder = CYSAREX.Utility.getBuilderInstance();

            foreach (Byte bt in hash)
            {
                builder.Append(bt.ToString("x2"));
            }
            return builder.ToString();
        }

        Dictionary<keyT, Banner> items = new Dictionary<keyT, Banner>();
        string typeName = string.Empty;
        string cacheDir = string.Empty;

        public Texture2D this[keyT key]
        {
            get { return GetBanner(key); }
        }

        public int Count
        {
            // Counts only entries whose file still exists on disk, not all keys held in memory.
            get { return items.Count(v => v.Value.IsCache()); }
        }

        public bool IsCache(keyT key)
        {
            return items.ContainsKey(key) && items[key].IsCache();
        }

        public bool Any()
        {
            return items.Any(i => i.Value.IsCache());
        }

        public Texture2D First()
        {
            // Throws InvalidOperationException when no entry has a cached file; call Any first.
            return items.First(i => i.Value.IsCache()).Value.GetTexture();
        }

        public void Cache(keyT key, Vector2 size, byte[] bytes, DeployBanner.Type deployType = DeployBanner.Type.Default)
        {
            // Freeing first destroys any earlier texture for this key and removes the key, so the
            // Add below does not throw on a duplicate.
            Free(key);
            CreateDirectory();
            Banner banner = this.CreateItem(deployType);

            banner.Setup(cacheDir, key.ToString(), size, bytes);
            items.Add(key, banner);
        }

        void CacheDirectoryPath()
        {
            if (string.IsNullOrEmpty(cacheDir))
            {
                // Built once and reused, giving the cache path, then the Banner folder, then the
                // hashed type name.
                cacheDir = string.Format("{0}/{1}/{2}", FileUtility.AssetBundle.CachePath(), DeployBanner.BANNER_DIR, typeName);
            }
        }

        void CreateDirectory()
        {
            this.CacheDirectoryPath();
            if (!Directory.Exists(cacheDir))
            {
                Directory.CreateDirectory(cacheDir);
            }
        }

        public Texture2D GetBanner(keyT key)
        {
            if (!items.ContainsKey(key))
            {
                // Unknown keys get the shared white texture instead of null.
                return Texture2D.whiteTexture;
            }

            return items[key].GetTexture();
        }

        Banner CreateItem(DeployBanner.Type type)
        {
            switch (type)
            {
                case DeployBanner.Type.Default: return new Default();
                case DeployBanner.Type.Obfuscate: return new Obfuscate();
                case DeployBanner.Type.Reverse: return new Reverse();
                case DeployBanner.Type.Entangle: return new Entangle();
            }

            // Values outside the four named cases fall back to plain unencoded storage.
            return new Default();
        }

        public bool Free(keyT key)
        {
            if (!items.ContainsKey(key))
            {
                return false;
            }

            items[key].Free();
            // The texture is released before the entry is dropped; the file on disk stays.
            return items.Remove(key);
        }

        public void Free()
        {
            foreach (Banner banner in items.Values)
            {
                banner.Free();
            }
            items.Clear();
        }

        public void DeleteBannerFile()
        {
            this.CacheDirectoryPath();
            if (Directory.Exists(cacheDir))
            {
                // Deletes the files but keeps the in-memory entries, whose IsCache then reports
                // false.
                Directory.Delete(cacheDir, true);
            }
        }
    }
}

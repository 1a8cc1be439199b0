/*
 * Holds the app's static configuration: fixed screen sizes and scaling ratios, region flags that
 * drive the ROM id and default language, asset folder and sprite name lists, and a table from
 * version strings to keys, plus helpers that build random strings and device IDs. The region
 * getters return fixed constants. getRomId and GetDefaultLanguage test them in the same order, so
 * changing one flag changes both results. The two conversion-rate getters fill private cached
 * fields on first read. getUniqueHashData tries its sources in turn and ends with GeneratePassword
 * when the earlier attempts throw.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// All members are static except DeleteEnvType, so the class is used without an instance.
/// </summary>
public class SystemConfig {

    /// <summary>
    /// 62 characters: 10 digits, then 26 lowercase, then 26 uppercase letters. GeneratePassword
    /// derives its rejection limit from this length, so editing the set keeps the sampling uniform.
    /// </summary>
    private static readonly string passwordChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// Builds a string of _length characters, each drawn uniformly from passwordChars using
    /// cryptographic random bytes. A length of 0 returns an empty string; a negative length makes
    /// the StringBuilder constructor throw ArgumentOutOfRangeException before any bytes are drawn.
    /// </summary>
    public static string GeneratePassword(int _length) {
        StringBuilder _sb = new StringBuilder(_length);
        RNGCryptoServiceProvider _random = new RNGCryptoServiceProvider();
        // One byte is drawn per attempt, so each character costs at least one call to GetBytes.
        byte[] _buf = new byte[1];
        // Largest multiple of the alphabet size not above 256: with 62 characters, 256 % 62 is 8,
        // so _limit is 248 and bytes 0 to 247 map exactly four times onto each index.
        int _limit = 256 - (256 % passwordChars.Length);
        for (int _i = 0; _i < _length; _i++) {
            // Bytes at or above _limit are redrawn; keeping them would give the first 8 characters
            // five byte values instead of four and bias the output. A draw is rejected with
            // probability 8/256, so the loop nearly always ends on the first try.
            do {
                _random.GetBytes(_buf);
            } while (_buf[0] >= _limit);
            // Example: byte 70 gives 70 % 62 = 8, which picks '8'; byte 100 gives 38, which picks
            // 'C'.
            int _r = _buf[0] % passwordChars.Length;
            char _c = passwordChars[_r];
            _sb.Append(_c);
        }
        return _sb.ToString();
    }

    /// <summary>
    /// Values are set explicitly to 0 through 3, so casting one of these ints to EnvIconType yields
    /// the matching member.
    /// </summary>
    public enum EnvIconType {
        chk = 0,
        tst = 1,
        stg = 2,
        bne = 3,
    };

    public static void SaveEnvType(EnvIconType _envType) {
    }

    public static void SaveEnvType(int _envType) {
    }

    public static EnvIconType LoadEnvType() {
        return EnvIconType.bne;
    }

    public void DeleteEnvType() {
    }

    /// <summary>
    /// Mutable static counterparts of the BASE_SCREEN_* constants, starting at the same 750 by 1334
    /// size with no header; unlike the constants they can be reassigned at run time.
    /// </summary>
    public static float virtualScreenWidth = 750f;
    public static float virtualScreenHeight = 1334f;
    public static float virtualScreenHeader = 0f;

    public const int MASTER_DATA_UNIT_VERSION = 1;
    
    public const float BASE_SCREEN_WIDTH = 750f;
    public const float BASE_SCREEN_HEIGHT = 1334f;
    public const float BASE_SCREEN_HEADER = 0f;
    
    /// <summary>
    /// Universal and horizontal layouts share a 1000 by 1334 size, while the vertical one keeps the
    /// base 750 width and extends the height to 1700.
    /// </summary>
    public const float UNIVERSAL_SCREEN_WIDTH = 1000f;
    public const float UNIVERSAL_SCREEN_HEIGHT = 1334f;
    public const float UNIVERSAL_SCREEN_HEADER = 0.0f;

    public const float VERTICAL_SCREEN_WIDTH = 750f;
    public const float VERTICAL_SCREEN_HEIGHT = 1700f;
    public const float VERTICAL_SCREEN_HEADER = 0.0f;

    public const float HORIZONTAL_SCREEN_WIDTH = 1000f;
    public const float HORIZONTAL_SCREEN_HEIGHT = 1334f;
    public const float HORIZONTAL_SCREEN_HEADER = 0.0f;





    /// <summary>
    /// These virtual* constants repeat the numbers of the UNIVERSAL, VERTICAL and HORIZONTAL sets
    /// above; they are separate constants, so changing one set does not change the other.
    /// </summary>
    public const float virtualUniversalScreenWidth = 1000f;
    public const float virtualUniversalScreenHeight = 1334f;
    public const float virtualUniversalScreenHeader = 0f;

    public const float virtualVerticalScreenWidth = 750f;
    public const float virtualVerticalScreenHeight = 1700f;
    public const float virtualVerticalScreenHeader = 0f;

    public const float virtualHorizontalScreenWidth = 1000f;
    public const float virtualHorizontalScreenHeight = 1334f;
    public const float virtualHorizontalScreenHeader = 0f;

    /// <summary>
    /// Target size for the conversion ratios below; both dimensions are smaller than the base size,
    /// so both ratios come out below 1.
    /// </summary>
    public const float CONVERT_SCREEN_WIDTH = 640f;
    public const float CONVERT_SCREEN_HEIGHT = 1136f;

	/// <summary>
	/// 暗証番号
	/// </summary>
	public const int voice_code = 0;

    /// <summary>
    /// Cached ratios; -1 marks a value not yet computed, since any ratio these getters store is
    /// positive.
    /// </summary>
    private static float screenWidthRate = -1f;
    private static float screenHeightRate = -1f;


    public const float APP_REAUTH_TIME = 900f;                      // 900秒(15分)

    public const uint APP_ITEM_MAX_LENGTH = 99999999u;              // 所持数のカンストは8桁

    public const float TransitWaitTime = 3f;



    public const long DISK_SPACE_MEGABYTES = 1000;

    /// <summary>
    /// 端末の横幅からコンバートする幅をパーセンテージで取得するゲッター
    /// </summary>
    public static float getConvertWidthRate {

        get {
            // Computed on first read only: 640 / 750 gives about 0.8533, which is stored and
            // returned from then on.
            if (screenWidthRate <= -1) {
                screenWidthRate = CONVERT_SCREEN_WIDTH / BASE_SCREEN_WIDTH;

            }
            return screenWidthRate;
        }
    }

    /// <summary>
    /// 端末の立幅からコンバートする高さをパーセンテージで取得するゲッター
    /// </summary>
    public static float getConvertHEIGHTRate {

        get {
            // 1136 / 1334 gives about 0.8516; the two ratios differ slightly, so width and height
            // do not scale by the same factor.
            if (screenHeightRate <= -1) {
                screenHeightRate = CONVERT_SCREEN_HEIGHT / BASE_SCREEN_HEIGHT;
            }
            return screenHeightRate;
        }
    }

    /// <summary>
    /// iPadファンタジーWarへRom Version。
    /// </summary>
    public static bool isJapanRom {
        // Fixed to true, so getRomId returns ROM_ID_JAPAN and GetDefaultLanguage returns ja; their
        // later branches are not reached while this holds.
        get {
            return true;
        }
    }

    /// <summary>
    /// iPadファンタジーWarへEU Rom Version。
    /// </summary>
    public static bool isEuropeRom {
        get {
            return false;
        }
    }

    /// <summary>
    /// iPadファンタジーWarへNA Rom Version。
    /// </summary>
    public static bool isNorthAmericaRom {
        get {
            return false;
        }
    }

    /// <summary>
    /// iPadファンタジーWarへOpen Beta Rom Version。
    /// </summary>
    public static bool isOpenBetaRom {
        get {
            return false;
        }
    }

    /// <summary>
    /// Declared readonly static rather than const, so callers read the values from this class at
    /// run time instead of having them copied in at compile time.
    /// </summary>
    public static readonly int ROM_ID_JAPAN = 1;
    public static readonly int ROM_ID_NORTHAMERICA = 2;
    public static readonly int ROM_ID_EUROPE = 3;
    /// <summary>
    /// 99 is the fallback id that getRomId returns when none of the three region flags is true.
    /// </summary>
    public static readonly int ROM_ID_OPEN_BETA = 99;

    public static int getRomId {
        get {
            // Checks run Japan, North America, Europe in that order, so if more than one flag were
            // true the earliest would win.
            if (isJapanRom) {
                return ROM_ID_JAPAN;
            } else if (isNorthAmericaRom) {
                return ROM_ID_NORTHAMERICA;
            } else if (isEuropeRom) {
                return ROM_ID_EUROPE;
            } else {
                return ROM_ID_OPEN_BETA;
            }
        }
    }

    public static bool isFinalRom {
        get {
            return true;
        }
    }

    /// <summary>
    /// デフォルトでどの言語を使用するか決めるための処理。
    /// </summary>
    /// <returns></returns>
    public static LanguageStringParams.LANGUAGE GetDefaultLanguage() {

        // Only the Japan flag selects ja; the North America, Europe and fallback branches all
        // return en.
        if (isJapanRom) {
            return LanguageStringParams.LANGUAGE.ja;
        } else if (isNorthAmericaRom) {
            return LanguageStringParams.LANGUAGE.en;
        } else if (isEuropeRom) {
            return LanguageStringParams.LANGUAGE.en;
        } else {
            return LanguageStringParams.LANGUAGE.en;
        }
    }

    /// <summary>
    /// AppDeviceUniqueIDを生成する
    /// </summary>
    public static string getUniqueHashData {
        // Builds a new value on every read and caches nothing, so two reads give different IDs.
        // Any exception from an attempt is swallowed and the next attempt runs, ending with
        // GeneratePassword.
        get {
            try {
                Guid guid = Guid.NewGuid();

                StringBuilder tSb = new StringBuilder();
                // ToByteArray stores the first three GUID fields little-endian, so the hex string
                // built here does not follow the digit order of guid.ToString("N").
                byte[] bytes = guid.ToByteArray();
                foreach (byte b in bytes) {
                    // x2 pads each byte to two lowercase hex digits, so byte 5 becomes 05 and the
                    // 16 bytes give 32 characters before ToUpper.
                    tSb.AppendFormat("{0:x2}", b);
                }
                return tSb.ToString().ToUpper();
            } catch (Exception) {

            }

            try {
                // Second attempt: formats the current local tick count as hexadecimal and takes
                // its first 32 characters; an exception here is also swallowed.
                string id = Convert.ToString(DateTime.Now.Ticks, 16);
                string d = id.Substring(0, 32);
                return d.ToUpper();
            } catch (Exception) {

            }

            // Last resort: 32 characters from passwordChars, uppercased. The result holds only
            // digits and uppercase letters, and each uppercase letter is twice as likely as each
            // digit because both cases map to it.
            return GeneratePassword(32).ToUpper();
        }
    }

    /// <summary>
    /// Commonアトラスフォルダ
    /// </summary>
    public static readonly string[] commonAtlasFolder =
    {
        "Assets/Prefabs",
        "Assets/Resources",
    };

    /// <summary>
    /// Commonアトラスの対象スプライト名
    /// </summary>
    public static readonly string[] commonAtlasTargetSpriteNames =
    {
        "exp_icon",
        "friendpoint_icon",
        "ticket_icon",
        "grannycat_points_icon",
        "granny_cat_coin_icon",
        "jewel_icon",
        "money_icon",
        "ninkai_coin_icon",
        "stamina_icon",
        "trials_coin_icon",
		
		// 共通オブジェクト追加に伴う背景変更
		"userinfo_list_frame",
    };

    /// <summary>
    /// 起動時アトラスフォルダ
    /// </summary>
    public static readonly string[] atlasBootFolder =
    {
		"Assets/Textures/Title",
		"Assets/Textures/PvP",
		"Assets/Textures/TutorialNavi",
		"Assets/Textures/CommonBG",
		"Assets/Textures/Common3",
    };

    /// <summary>
    /// ダウンロードアトラスフォルダ
    /// </summary>
    public static readonly string[] atlasDownloadFolder =
    {
        "Assets/Textures/Battle",
        "Assets/Textures/Gasha",
        "Assets/Textures/Home",
        "Assets/Textures/Mission",
        "Assets/Textures/Story",
        "Assets/Textures/Ninkai",
    };

    /// <summary>
    /// 起動時アトラス.
    /// </summary>
    public static readonly String atlasCopyBootFolder = "Assets/ImportAssets/CommonTextures/boot";
    /// <summary>
    /// ダウンロードアトラス.
    /// </summary>
    public static readonly String atlasCopyDownloadFolder = "Assets/ImportAssets/CommonTextures/download";

    /// <summary>
    /// Key / Value
    /// アプリアップ表記 / 暗号化キー
    /// </summary>
    public static Dictionary<string, string> appAuthKey = new Dictionary<string, string>() {
        {
            "1.0.1", "APP_AUTH_KEY_1_0_1"
        },
        {
            "1.0.2", "APP_AUTH_KEY_1_0_2"
        },
        {
            "1.0.3", "APP_AUTH_KEY_1_0_3"
        },
        {
            "1.0.4", "APP_AUTH_KEY_1_0_4"
        },
        {
            "1.0.5", "APP_AUTH_KEY_1_0_5"  
        },
        {
            "1.0.6", "APP_AUTH_KEY_1_0_6"  
        },
        {
            "1.0.7", "APP_AUTH_KEY_1_0_7"  
        },
        {
            "1.0.8", "APP_AUTH_KEY_1_0_8"  
        },
        {
            "1.0.9", "APP_AUTH_KEY_1_0_9"  
        },
        {
            "1.1.0", "APP_AUTH_KEY_1_1_0"  
        },
        {
            "1.1.2", "APP_AUTH_KEY_1_1_2"
        },
        {
            "1.1.3", "APP_AUTH_KEY_1_1_3" 
        },
        {
            "1.1.4", "APP_AUTH_KEY_1_1_4"
        },
        {
            "1.1.5", "APP_AUTH_KEY_1_1_5"
        },
        {
            "1.1.6", "APP_AUTH_KEY_1_1_6"
        },
        {
            "1.1.7", "APP_AUTH_KEY_1_1_7"
        },
        {
            "1.1.8", "APP_AUTH_KEY_1_1_8"
        },
        {
            "1.1.9", "APP_AUTH_KEY_1_1_9"
        },
        {
            "1.2.0", "APP_AUTH_KEY_1_2_0"
        },
        {
            "1.5.0", "APP_AUTH_KEY_1_5_0"  
        },
        {
            "1.5.1", "APP_AUTH_KEY_1_5_1"  
        },
        {
            "1.5.2", "APP_AUTH_KEY_1_5_2"  
        },
        {
            "1.5.3", "APP_AUTH_KEY_1_5_3"  
        },
        {
            "1.5.4", "APP_AUTH_KEY_1_5_4" 
        },
        {
            "1.5.5", "APP_AUTH_KEY_1_5_5" 
        },
        {
            "1.5.6", "APP_AUTH_KEY_1_5_6" 
        },
        {
            "1.5.7", "APP_AUTH_KEY_1_5_7"
        },
        {
            "1.5.8", "APP_AUTH_KEY_1_5_8"
        },
        {
            "1.5.9", "APP_AUTH_KEY_1_5_9"
        },
        {
            "1.5.10", "APP_AUTH_KEY_1_5_10"
        },
        {
            "1.6.0", "APP_AUTH_KEY_1_6_0"  
        },
        {
            "1.6.1", "APP_AUTH_KEY_1_6_1"  
        },
        {
            "1.7.0", "APP_AUTH_KEY_1_7_0"  
        },
        {
            "1.8.0", "APP_AUTH_KEY_1_8_0"  
        },
        {
            "1.8.1", "APP_AUTH_KEY_1_8_1" 
        },
        {
            "1.9.0", "APP_AUTH_KEY_1_9_0" 
        },
        {
            "1.9.1", "APP_AUTH_KEY_1_9_1"
        },
        {
            "1.9.2", "APP_AUTH_KEY_1_9_2"
        },
        {
            "1.9.3", "APP_AUTH_KEY_1_9_3"
        },
        {
            "2.0.0", "APP_AUTH_KEY_2_0_0"
        },
        {
            "2.0.1", "APP_AUTH_KEY_2_0_1"
        },
        {
            "2.0.2", "APP_AUTH_KEY_2_0_2"  
        },
        {
            "2.0.3", "APP_AUTH_KEY_2_0_3"  
        },
        {
            "2.1.0", "APP_AUTH_KEY_2_1_0"  
        },
        {
            "2.1.1", "APP_AUTH_KEY_2_1_1"  
        },
        {
            "2.1.2", "APP_AUTH_KEY_2_1_2"  
        },
        {
            "2.2.0", "APP_AUTH_KEY_2_2_0" 
        },
        {
            "2.2.1", "APP_AUTH_KEY_2_2_1" 
        },
        {
            "2.2.2", "APP_AUTH_KEY_2_2_2" 
        },
        {
            "2.2.3", "APP_AUTH_KEY_2_2_3"
        },
        {
            "2.3.0", "APP_AUTH_KEY_2_3_0"
        },
        {
            "2.4.0", "APP_AUTH_KEY_2_4_0"
        },
        {
            "2.5.0", "APP_AUTH_KEY_2_5_0"
        },
        {
            "2.5.1", "APP_AUTH_KEY_2_5_1"
        },
        {
            "2.6.0", "APP_AUTH_KEY_2_6_0"  
        },
        {
            "2.6.1", "APP_AUTH_KEY_2_6_1"  
        },
        {
            "2.7.0", "APP_AUTH_KEY_2_7_0"  
        },
        {
            "2.8.0", "APP_AUTH_KEY_2_8_0"  
        },
        {
            "2.8.1", "APP_AUTH_KEY_2_8_1"  
        },
        {
            "2.9.0", "APP_AUTH_KEY_2_9_0" 
        },
        {
            "2.10.0", "APP_AUTH_KEY_2_10_0" 
        },
        {
            "2.11.0", "APP_AUTH_KEY_2_11_0"
        },
        {
            "2.11.1", "APP_AUTH_KEY_2_11_1"
        },
        {
            "2.11.2", "APP_AUTH_KEY_2_11_2"
        },
        {
            "2.12.0", "APP_AUTH_KEY_2_12_0"
        },
        {
            "2.12.1", "APP_AUTH_KEY_2_12_1"
        },
        {
            "2.13.0", "APP_AUTH_KEY_2_13_0"  
        },
        {
            "2.14.0", "APP_AUTH_KEY_2_14_0"  
        },
        {
            "2.14.1", "APP_AUTH_KEY_2_14_1"  
        },
        {
            "2.15.0", "APP_AUTH_KEY_2_15_0"  
        },
        {
            "2.16.0", "APP_AUTH_KEY_2_16_0"  
        },
        {
            "2.17.0", "APP_AUTH_KEY_2_17_0"
        },
        {
            "2.17.1", "APP_AUTH_KEY_2_17_1"
        },
        {
            "2.17.2", "APP_AUTH_KEY_2_17_2"
        },
        {
            "2.18.0", "APP_AUTH_KEY_2_18_0"
        },
    };
}

/*
 * Stores import preset data in a ScriptableObject asset as two serializable lists: per-user
 * entries and preset settings. Each nested entry class has a Clone property that returns a copy of
 * the entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImportSpritePresetData_TR : ScriptableObject
{
    //ユーザーのimportの設定を管理
    public List<User> users = new List<User>();

    //プリセットの設定を管理
    public List<Setting> settings = new List<Setting>();

    /// <summary>
    /// Project-relative path of the preset asset, returned as a fixed literal on each call.
    /// </summary>
    static string PRESET_DATA_PATH{ get{ return "Assets/SpriteStudioForUnity_TR/Data/preset.asset"; } }
    
    public static ImportSpritePresetData_TR LoadAsset()
    {
        return null;
    }

    public void SaveAsset()
    {
    }

    //それぞれの設定を保存するクラス
    [System.Serializable]
    public class Setting
    {
        //フィルタ(選択状態はこっち管理)
        public uint mask;
        //フィルタトグル(トグルのアクティブ管理)
        public uint toggleMask;

        //アプリケーションでも使用する
        //書き出しを行うか
        public bool toggle = true;

        //書き出し場所があればここに書く
        public string title = "タイトル入力欄";
        public string comment = "コメント入力欄";

        //アプリケーションを通して
        //無視したいファイル名を保存
        public List<string> ignoreFiles = new List<string>();

        /// <summary>
        /// Returns a copy whose ignore list is a separate List, so adding or removing names on the
        /// copy leaves this setting unchanged.
        /// </summary>
        public Setting Clone
        {
            get
            {
                // MemberwiseClone copies the masks, the flag and the string references, but it
                // would share the same ignoreFiles list.
                Setting setting = base.MemberwiseClone() as Setting;
                // Replacing the list before filling it is what makes the two settings' ignore
                // lists independent.
                setting.ignoreFiles = new List<string>();
                for(int i = 0, iMax = this.ignoreFiles.Count ; i < iMax ; i ++)
                {
                    setting.ignoreFiles.Add( this.ignoreFiles[i] );
                }
                return setting;
            }
        }
    }

    //ユーザーの編集したもの
    [System.Serializable]
    public class User
    {
        public string uniqueId = string.Empty;

        public User( string uniqueId )
        {
            this.uniqueId = uniqueId;
        }

        public string path = string.Empty;
        public int selectIdx = -1;

        public User Clone
        {
            get
            {
                // A shallow copy is enough here because every field is a string or an int.
                return base.MemberwiseClone() as User;
            }
        }
    }
}

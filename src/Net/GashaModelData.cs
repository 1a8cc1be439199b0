using System;

namespace Net {
    /// <summary>
    /// フリーレアガシャマスタデータ.
    /// </summary>
    [Serializable]
    public class FreeRareGashaData {
        /// <summary>
        /// Free draw schedule that wraps its rare draw data along with its own limits and
        /// open/close window.
        /// </summary>
        public FreeRareGashaData() {
            Initialize();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize() {
            gashaRareData = new GashaRareData();
            base_gasha_rare_id = 0;
            change_gasha_rare_id = 0;
            gasha_free_id = 0;
            loop_count_limit = 0;
            op_date = DateTime.MinValue;
            ed_date = DateTime.MinValue;
        }

        public GashaRareData gashaRareData;
        public ushort gasha_free_id;

        /// <summary>
        /// gasha_free_idが無効になるまでの回数gasha_rare_idの対象.
        /// </summary>
        public ushort base_gasha_rare_id;

        /// <summary>
        /// gasha_free_idが無効になるまでの回数gasha_rare_idの対象.
        /// </summary>
        public ushort change_gasha_rare_id;

        /// <summary>
        /// metaのガシャの回転回数間隔.
        /// </summary>
        public ushort rotation_num;

        /// <summary>
        /// gasha_free_idが無効になるまでの回数.
        /// </summary>
        public ushort loop_count_limit;

        /// <summary>
        /// OPENタイム.
        /// </summary>
        public DateTime op_date;

        /// <summary>
        /// CLOSEタイム.
        /// </summary>
        public DateTime ed_date;
    }

    /// <summary>
    /// フリーレアガシャマスタデータ.
    /// </summary>
    public class GashaFreeData {
        public GashaFreeData() {
            Initialize();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize() {
            gasha_free_id = 0;
            base_gasha_rare_id = 0;
            change_gasha_rare_id = 0;
            rotation_num = 0;
            loop_count_limit = 0;
            op_date = DateTime.MinValue;
            ed_date = DateTime.MinValue;
        }

        public ushort gasha_free_id;

        /// <summary>
        /// gasha_free_idが無効になるまでの回数gasha_rare_idの対象.
        /// </summary>
        public ushort base_gasha_rare_id;

        /// <summary>
        /// gasha_free_idが無効になるまでの回数gasha_rare_idの対象.
        /// </summary>
        public ushort change_gasha_rare_id;

        /// <summary>
        /// metaのガシャの回転回数間隔.
        /// </summary>
        public ushort rotation_num;

        /// <summary>
        /// gasha_free_idが無効になるまでの回数.
        /// </summary>
        public ushort loop_count_limit;

        /// <summary>
        /// OPENタイム.
        /// </summary>
        public DateTime op_date;

        /// <summary>
        /// CLOSEタイム.
        /// </summary>
        public DateTime ed_date;
    }

    /// <summary>
    /// ロジック用ガシャ予定ファイル.
    /// </summary>
    [Serializable]
    public class GashaFriendData {
        public GashaFriendData() {
            Initialize();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize() {
            gasha_friend_id = 0;
            gasha_type = 0;
            front_banner_id = 0;
            top_banner_id = 0;
            banner_chara_ids = string.Empty;
            news_id = 0;
            name = string.Empty;
            ticker = string.Empty;
            detail_url = string.Empty;
            confirm_message = string.Empty;
            once_consume_num = 0;
            op_date = DateTime.MinValue;
            ed_date = DateTime.MinValue;
        }

        /// <summary>
        /// ガシャID
        /// </summary>
        public ushort gasha_friend_id;

        /// <summary>
        /// ガシャタイプ.
        /// </summary>
        public uint gasha_type;

        /// <summary>
        /// フロントバナーID.
        /// </summary>
        public ushort front_banner_id;

        /// <summary>
        /// トップバナーID.
        /// </summary>
        public ushort top_banner_id;

        /// <summary>
        /// バナーキャラID.
        /// </summary>
        public string banner_chara_ids;

        /// <summary>
        /// お知らせID.
        /// </summary>
        public ushort news_id;

        /// <summary>
        /// ガシャ名.
        /// </summary>
        public string name;

        /// <summary>
        /// ガシャテロップ.
        /// </summary>
        public string ticker;

        /// <summary>
        /// 詳細URL.
        /// </summary>
        public string detail_url;

        /// <summary>
        /// 確認メッセージ.
        /// </summary>
        public string confirm_message;

        /// <summary>
        /// １回ガシャ時消化数.
        /// </summary>
        public ushort once_consume_num;

        /// <summary>
        /// OPENタイム.
        /// </summary>
        public DateTime op_date;

        /// <summary>
        /// CLOSEタイム.
        /// </summary>
        public DateTime ed_date;
    }

    /// <summary>
    /// Per-draw counters: a running total and a daily count, plus the time they were last updated.
    /// </summary>
    [Serializable]
    public class GashaRareCounterEachData {
        public GashaRareCounterEachData() {
            Initialize();
        }

        // 初期化.
        public void Initialize() {
            gasha_rare_id = 0;
            counter_all = 0;
            counter_daily = 0;
            up_date = DateTime.MinValue;
        }

        public uint gasha_rare_id;

        public uint counter_all;

        public ushort counter_daily;
        
        public DateTime up_date;
    }

    /// <summary>
    /// ロジック用レアガシャ予定ファイル.
    /// </summary>
    [Serializable]
    public class GashaRareData {
        public GashaRareData() {
            Initialize();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize() {
            gasha_rare_id = 0;
            gasha_rare_type = 0;
            gasha_type = 0;
            front_banner_id = 0;
            top_banner_id = 0;
            banner_chara_ids = string.Empty;
            news_id = 0;
            name = string.Empty;
            ticker = string.Empty;
            detail_url = string.Empty;
            confirm_message = string.Empty;
            once_consume_num = 0;
            first_free_flag = 0;
            first_free_count = 0;
            continuity_flag = 0;
            continuity_count = 0;
            continuity_consume_num = 0;
            continuity_fixed = 0;
            once_addtion_item_package = string.Empty;
            continuity_addtion_item_package = string.Empty;
            bonus_flag = 0;
            bonus_count = 0;
            sort_no = 0;
            op_date = DateTime.MinValue;
            ed_date = DateTime.MinValue;
        }

        /// <summary>
        /// ガシャID
        /// </summary>
        public ushort gasha_rare_id;

        /// <summary>
        /// レアガシャタイプ.
        /// </summary>
        public ushort gasha_rare_type;

        /// <summary>
        /// ガシャタイプ.
        /// </summary>
        public uint gasha_type;

        /// <summary>
        /// フロントバナーID.
        /// </summary>
        public ushort front_banner_id;

        /// <summary>
        /// トップバナーID.
        /// </summary>
        public ushort top_banner_id;

        /// <summary>
        /// バナーキャラID.
        /// </summary>
        public string banner_chara_ids;

        /// <summary>
        /// お知らせID.
        /// </summary>
        public ushort news_id;

        /// <summary>
        /// ガシャ名.
        /// </summary>
        public string name;

        /// <summary>
        /// ガシャテロップ.
        /// </summary>
        public string ticker;

        /// <summary>
        /// 詳細URL.
        /// </summary>
        public string detail_url;

        /// <summary>
        /// 確認メッセージ.
        /// </summary>
        public string confirm_message;

        /// <summary>
        /// １回ガシャ時消化数.
        /// </summary>
        public ushort once_consume_num;

        /// <summary>
        /// 初回無料フラグ.
        /// </summary>
        public byte first_free_flag;

        /// <summary>
        /// 初回無料回数.
        /// </summary>
        public ushort first_free_count;

        /// <summary>
        /// 連続記録期限.
        /// </summary>
        public ushort continuity_count_limit;

        /// <summary>
        /// 連続回フラグ.
        /// </summary>
        public byte continuity_flag;

        /// <summary>
        /// 連続回数.
        /// </summary>
        public ushort continuity_count;

        /// <summary>
        /// +n回ガシャ時消化数.
        /// </summary>
        public ushort continuity_consume_num;

        /// <summary>
        /// N回確定枠数.
        /// </summary>
        public ushort continuity_fixed;

        /// <summary>
        /// １回毎の付加アイテムパッケージ.
        /// </summary>
        public string once_addtion_item_package;

        /// <summary>
        /// ボーナス付加パッケージ.
        /// </summary>
        public string continuity_addtion_item_package;

        /// <summary>
        /// ボーナスフラグ.
        /// </summary>
        public byte bonus_flag;

        /// <summary>
        /// ボーナスの回転間隔.
        /// </summary>
        public ushort bonus_count;

        /// <summary>
        /// 配列番号.
        /// </summary>
        public uint sort_no;

        /// <summary>
        /// OPENタイム.
        /// </summary>
        public DateTime op_date;

        /// <summary>
        /// CLOSEタイム.
        /// </summary>
        public DateTime ed_date;
    }

    /// <summary>
    /// ステップアップレアガシャマスタデータ.
    /// </summary>
    [Serializable]
    public class StepupRareGashaData {
        /// <summary>
        /// Step-up schedule. gasha_rare_ids holds the ids split into an array, unlike the single
        /// string in GashaStepupData, and starts empty rather than null.
        /// </summary>
        public StepupRareGashaData() {
            Initialize();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize() {
            gashaRareData = new GashaRareData();
            gasha_rare_ids = new string[0];
            gasha_stepup_id = 0;
            loop_count_limit = 0;
            op_date = DateTime.MinValue;
            ed_date = DateTime.MinValue;
        }

        public GashaRareData gashaRareData;

        public string[] gasha_rare_ids;

        public ushort gasha_stepup_id;

        /// <summary>
        /// ステップアップのガシャ回数.
        /// </summary>
        public ushort loop_count_limit;

        /// <summary>
        /// OPENタイム.
        /// </summary>
        public DateTime op_date;

        /// <summary>
        /// CLOSEタイム.
        /// </summary>
        public DateTime ed_date;
    }

    /// <summary>
    /// ステップアップレアガシャマスタデータ.
    /// </summary>
    [Serializable]
    public class GashaStepupData {
        public GashaStepupData() {
            Initialize();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize() {
            gasha_stepup_id = 0;
            gasha_rare_ids = string.Empty;
            loop_count_limit = 0;
            op_date = DateTime.MinValue;
            ed_date = DateTime.MinValue;
        }

        public ushort gasha_stepup_id;

        /// <summary>
        /// Holds the rare draw ids as one string; StepupRareGashaData keeps the same ids as an
        /// array.
        /// </summary>
        public string gasha_rare_ids;

        /// <summary>
        /// ステップアップのガシャ回数.
        /// </summary>
        public ushort loop_count_limit;

        /// <summary>
        /// OPENタイム.
        /// </summary>
        public DateTime op_date;

        /// <summary>
        /// CLOSEタイム.
        /// </summary>
        public DateTime ed_date;
    }

    /// <summary>
    /// ガシャチケット有効期限データ.
    /// </summary>
    [Serializable]
    public class GashaTicketExpireData {
        /// <summary>
        /// Expiry time for one ticket kind. The default MinValue is a time earlier than any real
        /// clock reading.
        /// </summary>
        public GashaTicketExpireData() {
            Initialize();
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Initialize() {
            g_ticket_id = 0;
            expire_date = DateTime.MinValue;
        }

        public uint g_ticket_id;

        public DateTime expire_date;
    }
}

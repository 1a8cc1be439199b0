using System;
using System.Collections.Generic;
using UnityEngine;

namespace Net {

    /// <summary>
    /// Snapshot of a battle in progress, kept in PlayerPrefs so the battle can be resumed after
    /// the app ends. The damage totals and the league report are kept beside it under their own
    /// keys, so they survive Destroy of the snapshot.
    /// </summary>
    [Serializable]
    public class BattleInterruptedData {

        private const string cSaveKey = "BattleInterruptedData";
        private const string cDamageKey = "BattleInterruptedData_Damage";
        private const string cReportKey = "BattleInterruptedData_Report";

        /// <summary>
        /// One buddy: its starting front and back units and whether they were swapped.
        /// </summary>
        [Serializable]
        public class InterruptedBuddy {
            public CharacterUnit.InterruptedUnit front = new CharacterUnit.InterruptedUnit();
            public CharacterUnit.InterruptedUnit back = new CharacterUnit.InterruptedUnit();
            public bool change;

            public CharacterUnit.InterruptedUnit GetUnit(bool isFront) {
                return isFront ? front : back;
            }
        }

        [Serializable]
        private class DamageRecord {
            public int damageFrom;
            public int damageTo;
        }

        public bool useInterruption;
        public string version = string.Empty;
        public int waveCount;
        public int[] dropsFloor = new int[0];
        public int[] drops = new int[0];
        public int[] raritys = new int[0];
        public MapManager.MileStone map = new MapManager.MileStone();
        public BattleItemManager.MileStone item = new BattleItemManager.MileStone();
        public int selectIndex;
        public int selectDeck;
        public bool gimmickDead;
        public int currentTurn;
        public int turn;
        public int turnRand;
        public int maxCombo;
        public int maxDamage;
        public uint[] towerUsedTeams = new uint[0];
        public uint towerDefeat;
        public int deadBossId;
        public int lastMapId;
        public int[] bossBoost = new int[0];
        public List<SpecialAttackInputParam> tokkouList = new List<SpecialAttackInputParam>();
        public int[] subMissions = new int[(int)GameConfig.SubMissionConditionType.Max];
        public InterruptedBuddy[] deck = new InterruptedBuddy[0];
        public CharacterUnit.InterruptedUnit[] enemies = new CharacterUnit.InterruptedUnit[0];
        public Gimmick.Status[] gimmicks = new Gimmick.Status[0];
        public CharaData[] startUnits = new CharaData[0];
        public CharaData[] startEnemies = new CharaData[0];
        public string enemyPlayerName = string.Empty;

        /// <summary>
        /// Clears what a new snapshot fills again, before it is taken.
        /// </summary>
        public void Initialize() {
            useInterruption = false;
            waveCount = 0;
            dropsFloor = new int[0];
            drops = new int[0];
            deck = new InterruptedBuddy[0];
            subMissions = new int[(int)GameConfig.SubMissionConditionType.Max];
        }

        public void SetSelectBuddys(GameManager.BuddyUnit[] buddys) {
            deck = new InterruptedBuddy[buddys.Length];
            for (int i = buddys.Length - 1; 0 <= i; i--) {
                GameManager.BuddyUnit buddy = buddys[i];
                InterruptedBuddy saved = new InterruptedBuddy();
                saved.change = buddy.change;
                if (buddy.startFront) saved.front.Record(buddy.startFront);
                if (buddy.startBack) saved.back.Record(buddy.startBack);
                deck[i] = saved;
            }
        }

        public void BossBoostRecord(BossBoostData boost) {
            bossBoost = boost.Record();
        }

        public void BossBoostReflect(BossBoostData boost) {
            boost.Reflect(bossBoost);
        }

        /// <summary>
        /// The saved tower teams in the order used, up to the first unused slot: "2,1".
        /// </summary>
        public string GetUsedTowerTeam() {
            List<string> teams = new List<string>();
            foreach (uint team in towerUsedTeams) {
                if (team == 0) {
                    break;
                }
                teams.Add(team.ToString());
            }
            return string.Join(",", teams.ToArray());
        }

        public string GetTowerAnalysis() {
            return string.Empty;
        }

        public void Save() {
            PlayerPrefs.SetString(cSaveKey, JsonUtility.ToJson(this));
        }

        /// <summary>
        /// A blank snapshot when none is kept; null when it cannot be read.
        /// </summary>
        public static BattleInterruptedData Load() {
            string json = PlayerPrefs.GetString(cSaveKey, string.Empty);
            if (string.IsNullOrEmpty(json)) {
                return new BattleInterruptedData();
            }
            try {
                return JsonUtility.FromJson<BattleInterruptedData>(json);
            } catch (Exception) {
                return null;
            }
        }

        public static void Destroy() {
            PlayerPrefs.DeleteKey(cSaveKey);
        }

        /// <summary>
        /// False when a kept snapshot was made by another app version.
        /// </summary>
        public static bool CheckVersion() {
            BattleInterruptedData data = Load();
            return data == null || data.version == SingleObject<ProjectManager>.instance.versionInfo.Version;
        }

        public static void RecordDamage(int damageFrom, int damageTo) {
            DamageRecord record = new DamageRecord();
            record.damageFrom = damageFrom;
            record.damageTo = damageTo;
            PlayerPrefs.SetString(cDamageKey, JsonUtility.ToJson(record));
        }

        /// <summary>
        /// 0 and 0 when nothing was recorded.
        /// </summary>
        public static void ReflectDamage(out int damageFrom, out int damageTo) {
            string json = PlayerPrefs.GetString(cDamageKey, string.Empty);
            DamageRecord record = string.IsNullOrEmpty(json) ? new DamageRecord() : JsonUtility.FromJson<DamageRecord>(json);
            damageFrom = record.damageFrom;
            damageTo = record.damageTo;
        }

        public static void ResetDamage() {
            PlayerPrefs.DeleteKey(cDamageKey);
        }

        public static void RecordReport(ExternalData.LeagueBattleReport report) {
            PlayerPrefs.SetString(cReportKey, JsonUtility.ToJson(report));
        }

        /// <summary>
        /// Leaves the report as it is when none was recorded.
        /// </summary>
        public static void ReflectReport(ref ExternalData.LeagueBattleReport report) {
            string json = PlayerPrefs.GetString(cReportKey, string.Empty);
            if (!string.IsNullOrEmpty(json)) {
                report = JsonUtility.FromJson<ExternalData.LeagueBattleReport>(json);
            }
        }

        public static void ResetReport() {
            PlayerPrefs.DeleteKey(cReportKey);
        }
    }
}

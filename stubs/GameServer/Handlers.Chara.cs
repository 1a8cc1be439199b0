// Stands in for the game's server: the unit calls (api/chara/*.json): sale, favourite, growth (level-up), evolution
// (awake, awakematerial) and limit break (exlimit), each from the request, the player's units and the unit master data,
// with the costs and the experience worked out as the game shows them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Net;
using UnityEngine;

namespace GameServer
{
    partial class Handlers
    {
        static Dictionary<uint, Unit> units;
        static ExLimitMaterialTable exLimitMaterials;
        static PlayerParamInfo playerParam;
        static EvoAbilityTree evoAbilityTree;

        /// <summary>The unit master data that the game's bundle holds, by id.</summary>
        static Dictionary<uint, Unit> Units => units ??= JsonUtility.FromJson<SerializeListData<Unit>>(
            DataFile("master/masterdata/unitlistbin/unitlist.bytes")).datas.ToDictionary(u => u.id);

        /// <summary>The player parameters the game boots with (the limit-break material prices, the luck-up items).</summary>
        static PlayerParamInfo PlayerParam => playerParam ??= StringUtil.Deserialize<PlayerParamInfo>(DataFile("boot/playerparam/playerparam.bytes"), true);

        /// <summary>The limit-break material prices of the player parameters the game boots with.</summary>
        static ExLimitMaterialTable ExLimitMaterials => exLimitMaterials ??= PlayerParam.exLimitMatTable;

        /// <summary>The units whose materials raise a unit's abilities (the master data's evolution ability table).</summary>
        static EvoAbilityTree EvoAbilityTree => evoAbilityTree ??= DataFile("master/masterdata/evolutionabilitytable/evolutionabilitytable.bytes").JsonToObject<EvoAbilityTree>();

        static ulong[] CharaNos(JsonElement request, string name) =>
            request.TryGetProperty(name, out var list) && list.ValueKind == JsonValueKind.Array ? list.EnumerateArray().Select(e => e.GetUInt64()).ToArray() : new ulong[0];

        /// <summary>The stacked materials of a request (chara id → number); null when the player holds fewer.</summary>
        static Dictionary<uint, uint> Materials(JsonElement request, string name, Account a)
        {
            var wanted = new Dictionary<uint, uint>();
            if (request.TryGetProperty(name, out var list) && list.ValueKind == JsonValueKind.Object)
                foreach (var m in list.EnumerateObject())
                {
                    var id = m.Value.GetProperty("chara_id").GetUInt32();
                    wanted[id] = (wanted.TryGetValue(id, out var n) ? n : 0) + m.Value.GetProperty("num").GetUInt32();
                }
            return wanted.All(w => a.player.u_chara_material.TryGetValue(w.Key.ToString(), out var held) && held.num >= w.Value) ? wanted : null;
        }

        /// <summary>What the call changed, as the game saves it.</summary>
        static ItemSaveInfoData Saved(Account a, IEnumerable<CharaData> charas, IEnumerable<uint> materialIds, IEnumerable<ulong> deleted = null) => new ItemSaveInfoData
        {
            u_status = a.player.u_status,
            u_chara = charas.ToDictionary(c => c.chara_no.ToString()),
            u_chara_material = materialIds.Distinct().ToDictionary(id => id.ToString(), id => a.player.u_chara_material[id.ToString()]),
            delete_chara_no_list = (deleted ?? new ulong[0]).ToArray(),
            u_chara_book = charas.Select(c => c.chara_id).Distinct().ToDictionary(id => id.ToString(), id => new CharaBookData { chara_id = id, get_flag = 1 }),
            u_g_ticket = new Dictionary<string, GashaTicketPossessData>(),
        };

        static void Take(Account a, Dictionary<uint, uint> materials)
        {
            foreach (var m in materials) a.player.u_chara_material[m.Key.ToString()].num -= m.Value;
        }

        static void Give(Account a, uint id, uint num)
        {
            if (!a.player.u_chara_material.TryGetValue(id.ToString(), out var m))
                a.player.u_chara_material[id.ToString()] = m = new CharaMaterialData { chara_id = id };
            m.num += num;
        }

        /// <summary>Sells units and stacked materials for their price times level (times number); favourites are not sold.</summary>
        CommonData CharaSale(JsonElement request, Account a)
        {
            var nos = CharaNos(request, "sale_chara_no_list");
            var materials = Materials(request, "sale_chara_id_list", a);
            if (materials == null || nos.Any(no => !a.player.u_chara.TryGetValue(no.ToString(), out var c) || c.favorite_flag != 0))
                return new CommonData { status_code = (int)StatusCode.Conflict };
            uint coin = 0;
            foreach (var no in nos)
            {
                var c = a.player.u_chara[no.ToString()];
                coin += Units[c.chara_id].GetPrice(c);
                a.player.u_chara.Remove(no.ToString());
            }
            foreach (var m in materials) coin += Units[m.Key].price * m.Value;
            Take(a, materials);
            a.player.u_status.coin += coin;
            return new NetworkManager.ResSale { item_save_info = Saved(a, new CharaData[0], materials.Keys, nos) };
        }

        CommonData CharaFavorite(JsonElement request, Account a)
        {
            var on = CharaNos(request, "on_chara_no_list");
            var off = CharaNos(request, "off_chara_no_list");
            if (on.Concat(off).Any(no => !a.player.u_chara.ContainsKey(no.ToString()))) return new CommonData { status_code = (int)StatusCode.Conflict };
            foreach (var no in on) a.player.u_chara[no.ToString()].favorite_flag = 1;
            foreach (var no in off) a.player.u_chara[no.ToString()].favorite_flag = 0;
            return new CommonData();
        }

        /// <summary>Levels the base unit up with the material units: each gives its mixExp, more for its level (fully for
        /// a material unit, a quarter otherwise) and half again for the base's attribute; the coin is 100 times the base's
        /// level a material. The materials go; experience past the maximum level is lost. The base gains what the mix page
        /// shows (UnitDetailInfo.SetCharactorStatusDataMix): the material units' plus values, their luck where they are of
        /// its kind (sameId and langId2), the stacked materials' drop plus values and luck-up values, and an ability a
        /// material of its evolution tree (or one that raises its album), each capped as the page caps it.</summary>
        CommonData CharaGrowth(JsonElement request, Account a)
        {
            var baseNo = request.GetProperty("base_chara_no").GetUInt64();
            var nos = CharaNos(request, "material_chara_no_list");
            var materials = Materials(request, "material_chara_id_list", a);
            if (!a.player.u_chara.TryGetValue(baseNo.ToString(), out var b) || materials == null || nos.Length + materials.Count == 0
                || nos.Contains(baseNo) || nos.Any(no => !a.player.u_chara.ContainsKey(no.ToString())))
                return new CommonData { status_code = (int)StatusCode.Conflict };
            var unit = Units[b.chara_id];
            var cost = 100 * b.chara_level * (uint)(nos.Length + materials.Values.Sum(n => n));
            if (a.player.u_status.coin < cost) return new CommonData { status_code = (int)StatusCode.Conflict };

            float Exp(Unit m, uint level) => m.attr > 0 && unit.attr > 0
                ? (m.mixExp + m.mixExp * ((level - 1) * (m.IsMaterialUnit() ? 1f : 0.25f))) * (m.attr == unit.attr ? 1.5f : 1f) : 0;
            var exp = b.chara_exp + (uint)nos.Sum(no => Mathf.CeilToInt(Exp(Units[a.player.u_chara[no.ToString()].chara_id], a.player.u_chara[no.ToString()].chara_level)))
                + (uint)materials.Sum(m => Mathf.CeilToInt(Exp(Units[m.Key], 1) * m.Value));
            var max = unit.GetMaxLevel(b);
            while (b.chara_level < max && exp >= unit.GetExp(b.chara_level)) exp -= (uint)unit.GetExp(b.chara_level++);
            b.chara_exp = b.chara_level < max ? exp : 0;
            b.growth_count++;

            var charas = nos.Select(no => a.player.u_chara[no.ToString()]).ToList();
            uint Plus(uint own, Func<CharaData, uint> chara, Func<Unit, uint> drop, Dictionary<int, uint> max) =>
                Math.Min(own + (uint)charas.Sum(c => chara(c)) + (uint)materials.Sum(m => drop(Units[m.Key]) * m.Value), max[unit.rare]);
            b.plus_s = Plus(b.plus_s, c => c.plus_s, u => u.dropPlus_s, GameConfig.rarePlusSValues);
            b.plus_a = Plus(b.plus_a, c => c.plus_a, u => u.dropPlus_a, GameConfig.rarePlusAValues);
            b.plus_d = Plus(b.plus_d, c => c.plus_d, u => u.dropPlus_d, GameConfig.rarePlusDValues);
            b.plus_sp = Plus(b.plus_sp, c => c.plus_sp, u => u.dropPlus_sp, GameConfig.rarePlusSPValues);
            b.luck = Plus(b.luck, c => Units[c.chara_id].sameId == unit.sameId && Units[c.chara_id].langId2 == unit.langId2 ? c.luck : 0,
                u => u.type3 == (int)GameConfig.CharaType.LuckUp ? PlayerParam.m_luckUpItem.GetLuckUpItemValue(u.id) : 0, GameConfig.rareLuckValues);
            var tree = EvoAbilityTree.Find(unit.id);
            bool AbilityUp(uint id) => tree.Contains(id) || id >= 1 && unit.albumId >= 1 && Units[id].IsAbilityUpUnit(unit.albumId);
            b.ability_count += Math.Min((uint)(charas.Count(c => AbilityUp(c.chara_id)) + materials.Where(m => AbilityUp(m.Key)).Sum(m => m.Value)), unit.abilityCount - b.ability_count);

            foreach (var no in nos) a.player.u_chara.Remove(no.ToString());
            Take(a, materials);
            a.player.u_status.coin -= cost;
            return new NetworkManager.ResGrowth { item_save_info = Saved(a, new[] { b }, materials.Keys, nos) };
        }

        /// <summary>The recipe of an evolution (1), blazing (2) or revert (3) and the unit it turns into.</summary>
        static (uint[] recipe, uint to, uint minLevel) Evolution(Unit unit, uint type, CharaData chara) => type switch
        {
            (uint)GameConfig.EvolveType.Evolve => (unit.GetRecipe(), unit.evoId, unit.GetMaxLevel(chara)),
            (uint)GameConfig.EvolveType.Blazing => (unit.GetRecipe2(), unit.evo2Id, 100),
            (uint)GameConfig.EvolveType.Revert => (unit.GetRecipe3(), unit.degId, 100),
            _ => (new uint[0], 0, 0),
        };

        /// <summary>The recipe's materials, as the game sends them (the units that cannot battle, by number), if the
        /// request names just those.</summary>
        static bool IsRecipe(uint[] recipe, Dictionary<uint, uint> materials)
        {
            var needed = recipe.Where(id => id != 0 && Units.ContainsKey(id) && !Units[id].CanBattle).GroupBy(id => id).ToDictionary(g => g.Key, g => (uint)g.Count());
            return needed.Count == materials.Count && needed.All(n => materials.TryGetValue(n.Key, out var m) && m == n.Value);
        }

        /// <summary>Evolves a unit at its maximum level into the next with the recipe's materials, for 100 coins times
        /// that level a material; an evolved unit starts at level 1.</summary>
        CommonData CharaAwake(JsonElement request, Account a)
        {
            var type = request.GetProperty("awake_type").GetUInt32();
            var no = request.GetProperty("base_chara_no").GetUInt64();
            var materials = Materials(request, "material_chara_id_list", a);
            if (!a.player.u_chara.TryGetValue(no.ToString(), out var b) || materials == null) return new CommonData { status_code = (int)StatusCode.Conflict };
            var (recipe, to, minLevel) = Evolution(Units[b.chara_id], type, b);
            var cost = 100 * (type == (uint)GameConfig.EvolveType.Evolve ? minLevel : 100) * (uint)recipe.Count(id => id != 0);
            if (to == 0 || !Units.ContainsKey(to) || b.chara_level < minLevel || !IsRecipe(recipe, materials) || a.player.u_status.coin < cost)
                return new CommonData { status_code = (int)StatusCode.Conflict };
            Take(a, materials);
            a.player.u_status.coin -= cost;
            b.chara_id = to;
            if (type == (uint)GameConfig.EvolveType.Evolve) { b.chara_level = 1; b.chara_exp = 0; }
            return new NetworkManager.ResCharaAwake { item_save_info = Saved(a, new[] { b }, materials.Keys) };
        }

        /// <summary>Evolves one stacked material unit into the next with its recipe's materials.</summary>
        CommonData CharaAwakeMaterial(JsonElement request, Account a)
        {
            var id = request.GetProperty("base_chara_id").GetUInt32();
            var materials = Materials(request, "material_chara_id_list", a);
            if (materials == null || !Units.TryGetValue(id, out var unit) || unit.evoId == 0) return new CommonData { status_code = (int)StatusCode.Conflict };
            var recipe = unit.GetRecipe();
            var cost = 100 * unit.GetMaxLevel(0u) * (uint)recipe.Count(r => r != 0);
            var baseNeeded = (materials.TryGetValue(id, out var n) ? n : 0) + 1;
            if (!IsRecipe(recipe, materials) || a.player.u_chara_material[id.ToString()].num < baseNeeded || a.player.u_status.coin < cost)
                return new CommonData { status_code = (int)StatusCode.Conflict };
            Take(a, materials);
            a.player.u_chara_material[id.ToString()].num--;
            Give(a, unit.evoId, 1);
            a.player.u_status.coin -= cost;
            return new NetworkManager.ResCharaAwakeMaterial { item_save_info = Saved(a, new CharaData[0], materials.Keys.Append(id).Append(unit.evoId)) };
        }

        /// <summary>Breaks a unit's level limit once (up to its exLimitMax) at its maximum level with the materials of its
        /// level range, for the next maximum level times its rarity times the materials' price.</summary>
        CommonData CharaExLimit(JsonElement request, Account a)
        {
            var no = request.GetProperty("base_chara_no").GetUInt64();
            var materials = Materials(request, "material_chara_id_list", a);
            if (!a.player.u_chara.TryGetValue(no.ToString(), out var b) || materials == null) return new CommonData { status_code = (int)StatusCode.Conflict };
            var unit = Units[b.chara_id];
            var recipe = unit.GetExLimitRecipe(b).Where(id => id != 0).ToArray();
            var price = recipe.Select(id => ExLimitMaterials.table.Find(r => r.rare == Units[id].rare)).Where(r => r != null).Sum(r => r.number * ExLimitMaterials.price);
            var cost = unit.GetMaxLevel((uint)(b.exlimit_count + 1)) * (uint)unit.rare * (uint)price;
            if (!unit.IsExLimitEnabled(b) || b.chara_level < unit.GetMaxLevel(b) || !IsRecipe(recipe, materials) || a.player.u_status.coin < cost)
                return new CommonData { status_code = (int)StatusCode.Conflict };
            Take(a, materials);
            a.player.u_status.coin -= cost;
            b.exlimit_count++;
            return new NetworkManager.ResExLimit { item_save_info = Saved(a, new[] { b }, materials.Keys) };
        }
    }
}

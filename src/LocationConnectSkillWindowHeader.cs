/*
 * Builds the row of location icons for the connect-skill detail and lists the three-unit teams
 * that each connect skill of the selected icon's unit can form. SetHeader copies the unit and
 * chara lists, pads them to six, recreates the icons and selects the first one. SelectIcon, called
 * back from a clicked icon, changes iconIndex and refreshes both the cursor and the list. The list
 * is passed to infiniteScrollCommonTeamConnectSkillList, which is not serialized and has to be
 * assigned from outside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//チーム編成 > キャラ詳細 > レアリティ系接続スキルのウィンドウ > ヘッダー
public class LocationConnectSkillWindowHeader : MonoBehaviour
{
    public GameObject locationConnectSkillIcon;
    public UIGrid grid;

    [NonSerialized]
    public InfiniteScrollCommonTeamConnectSkillList infiniteScrollCommonTeamConnectSkillList;

    private CommonManager.TeamConnectSkillDetailType type;
    private int iconIndex;
    private List<LocationConnectSkillIcon> icons;
    private List<Unit> units;
    private List<Net.CharaData> charas;
    /// <summary>
    /// True at locations 0, 2 and 4, which are the only locations built for TeamFront.
    /// </summary>
    private readonly bool[] frontTable = new[] { true, false, true, false, true, false };
    /// <summary>
    /// Maps a TeamFront icon index back to its location, because only three icons exist in that
    /// mode.
    /// </summary>
    private readonly int[] iconIndexToLocationIdTable = new[] { 0, 2, 4 };
    /// <summary>
    /// Indexed by location, combination and slot. Each team starts with the location and adds one
    /// from each of the other two pairs (0/1, 2/3, 4/5). For example, location 2 gives {2,0,4},
    /// {2,0,5}, {2,1,4} and {2,1,5}.
    /// </summary>
    private readonly int[, ,] teamTable = new[,,] {
        { {0,2,4}, {0,2,5}, {0,3,4}, {0,3,5} },
        { {1,2,4}, {1,2,5}, {1,3,4}, {1,3,5} },
        { {2,0,4}, {2,0,5}, {2,1,4}, {2,1,5} },
        { {3,0,4}, {3,0,5}, {3,1,4}, {3,1,5} },
        { {4,0,2}, {4,0,3}, {4,1,2}, {4,1,3} },
        { {5,0,2}, {5,0,3}, {5,1,2}, {5,1,3} },
    };

    public void Awake()
    {
    }

    public void SetHeader(List<Unit> _units, CommonManager.TeamConnectSkillDetailType type, List<Net.CharaData> _charas)
    {
        this.type = type;

        // Padding to six keeps every teamTable index in range even when the list passed in is
        // short.
        units = new List<Unit>(_units);
        while (units.Count < 6) units.Add(new Unit());

        charas = new List<Net.CharaData>(_charas);
        while (charas.Count < 6) charas.Add(new Net.CharaData());

        // Old icons are destroyed first so that repeated calls don't stack rows.
        NGUITools.DestroyChildren(grid.transform);

        iconIndex = 0;
        icons = new List<LocationConnectSkillIcon>();
        var index = 0;
        for (var id = 0; id < 6; ++id)
        {
            if (type == CommonManager.TeamConnectSkillDetailType.TeamFront && !frontTable[id])
            {
                continue;
            }

            var locationConnectSkillIconGameObject = ResourceManager.CreateObject<LocationConnectSkillIcon>(locationConnectSkillIcon, grid.transform);
            // index counts only the icons actually created, so for TeamFront locations 0, 2 and 4
            // become icons 0, 1 and 2.
            locationConnectSkillIconGameObject.Initialize(index++, id, this, units[id], charas[id]);
            this.icons.Add(locationConnectSkillIconGameObject);
        }
        grid.Reposition();

        UpdateIcon();
        UpdateScrollList();
    }

    public void SelectIcon(int index)
    {
        iconIndex = index;
        UpdateIcon();
        UpdateScrollList();
    }

    private void UpdateIcon()
    {
        for (var i = 0; i < this.icons.Count; ++i)
        {
            this.icons[i].SelectUnit(i == iconIndex);
        }
    }

    private void UpdateScrollList()
    {
        // Returns early when SetHeader has not run yet.
        if (this.icons == null)
        {
            return;
        }

        Unit unit = this.icons[iconIndex].unit;
        Net.CharaData chara = this.icons[iconIndex].chara;
        var itemValues = new List<InfiniteScrollCommonTeamConnectSkillList.ItemValue>();
        if (unit != null)
        {
            int id = iconIndex;
            // In other modes all six icons exist in location order, so the icon index is already
            // the location.
            if (type == CommonManager.TeamConnectSkillDetailType.TeamFront)
            {
                id = iconIndexToLocationIdTable[iconIndex];
            }

            // Only non-zero skills are numbered, so skills {5, 0, 7} are listed as 1 and 2.
            var connectSkillNo = 1;
            foreach (var skillId in unit.connectSkills)
            {
                if (skillId == 0)
                {
                    continue;
                }

                for (var index = 0; index < 4; ++index)
                {
                    // TeamFront keeps only combination 0, which is the team of even locations.
                    // Other modes list all four combinations per skill.
                    if (type == CommonManager.TeamConnectSkillDetailType.TeamFront && index > 0)
                    {
                        continue;
                    }

                    var itemValue = new InfiniteScrollCommonTeamConnectSkillList.ItemValue
                    {
                        connectSkillNo = connectSkillNo,
                        connectSkillId = skillId,
                        unitIndices = new List<int>(),
                    };
                    itemValue.unitIndices.Add(teamTable[id, index, 0]);
                    itemValue.unitIndices.Add(teamTable[id, index, 1]);
                    itemValue.unitIndices.Add(teamTable[id, index, 2]);
                    itemValue.units = new List<Unit>();
                    itemValue.units.Add(units[itemValue.unitIndices[0]]);
                    itemValue.units.Add(units[itemValue.unitIndices[1]]);
                    itemValue.units.Add(units[itemValue.unitIndices[2]]);
                    itemValue.charas = new List<Net.CharaData>();
                    itemValue.charas.Add(charas[itemValue.unitIndices[0]]);
                    itemValue.charas.Add(charas[itemValue.unitIndices[1]]);
                    itemValue.charas.Add(charas[itemValue.unitIndices[2]]);

                    itemValues.Add(itemValue);
                }

                ++connectSkillNo;
            }
        }

        if (this.infiniteScrollCommonTeamConnectSkillList != null)
        {
            // A null unit also reaches this point and passes an empty list.
            this.infiniteScrollCommonTeamConnectSkillList.Initialize(new object[] { itemValues });
        }
    }
}

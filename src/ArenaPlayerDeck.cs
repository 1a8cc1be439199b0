/*
 * Shows the player's selected arena team: its name, the total team count and one unit icon for
 * each of the three member slots. SetPlayerDeck calls Initialize first, so icons exist before any
 * slot is filled, and it reloads only a slot whose character number changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaPlayerDeck : LanguageUtil
{
    public GameObject unitIconBasePrefab;

    public GameObject unitIconTexturePrefab;

    public Transform unitAnchor;

    public UIGrid grid;

    // 編成の番号
    public UILabel deckNumberLabel;

    public UILabel deckMaxLabel;

    public UILabel rankingLabel;

    public UILabel pointLabel;

    public UILabel winLabel;

    public UILabel loseLabel;

    private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();

    public void Initialize()
    {
        // Icons are built only while the list is empty, so later calls reuse them; a creation that
        // returns null is skipped and leaves fewer than three icons, which is why each slot below
        // checks Count.
        if (unitIconBases.Count < 1)
        {
            for (var i = 0; i < 3; i++)
            {
                var new_base = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitAnchor);
                if (new_base == null)
                {
                    continue;
                }

                new_base.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, new_base.transform);

                unitIconBases.Add(new_base);
            }
        }
    }

    public void Start()
    {
    }

    public void SetPlayerDeck(Net.CharaTeamPvPData _teamData, int _team_no)
    {
        Initialize();
        deckNumberLabel.text = ed.GetPvPTeamName((uint)_team_no);
        // Shows how many PvP teams exist, not how many members this team has.
        deckMaxLabel.text = ed.getPvPTeamCount.ToString();
        if (unitIconBases.Count>0)
        {
            if (_teamData.member1_chara_no > 0)
            {
                // Skipping an equal character number avoids reloading an icon that already shows
                // this member; a member number of 0 shows the slot as ejected instead.
                if (unitIconBases[0].charaNo != _teamData.member1_chara_no)
                {
                    unitIconBases[0].EditUnitData(true, true, false, ed.GetPlayerCharaData(_teamData.member1_chara_no), false);
                }
            }else{
                unitIconBases[0].SetEject(false,-1);
            }
        }
        if (unitIconBases.Count > 1)
        {
            if (_teamData.member2_chara_no > 0)
            {
                if (unitIconBases[1].charaNo != _teamData.member2_chara_no)
                {
                    unitIconBases[1].EditUnitData(true, true, false, ed.GetPlayerCharaData(_teamData.member2_chara_no), false);
                }
            }else{
                unitIconBases[1].SetEject(false,-1);
            }
        }
        if (unitIconBases.Count > 2)
        {
            if (_teamData.member3_chara_no > 0)
            {
                if (unitIconBases[2].charaNo != _teamData.member3_chara_no)
                {
                    unitIconBases[2].EditUnitData(true, true, false, ed.GetPlayerCharaData(_teamData.member3_chara_no), false);
                }
            }else{
                unitIconBases[2].SetEject(false,-1);
            }
        }
        grid.enabled = true;
    }
}

/*
 * Holds every state of one AI pattern and scans them to gather referenced ids. Both finders walk
 * all states and sub-states in order, including disabled entries, and return distinct ids in
 * first-seen order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AIPattern
{
    [Serializable]
    public class AIPatternList
    {
        public int m_id = -1;
        /// <summary>
        /// The controller indexes these states by seq id and finds the Init state by list order.
        /// </summary>
        public List<AIPatternDataList> m_AIPatternList = new List<AIPatternDataList>();

        public AIPatternList() { }

        public List<uint> FindSkillIds()
        {
            List<uint> skillID = new List<uint>();

            foreach (AIPatternDataList list in m_AIPatternList)
            {
                foreach (AIPatternData data in list.m_AIPattenData)
                {
                    if (data.GetData().GetAction() != AIAction.Type.Skill)
                    {
                        continue;
                    }

                    // Only Skill actions contribute, and List.Contains keeps each skill id once.
                    uint id = data.GetData().GetComParam().GetSkillId();
                    if (!skillID.Contains(id))
                    {
                        skillID.Add(id);
                    }
                }
            }

            return skillID;
        }

        /** 召喚, 変身 したいキャラクター情報を返す */
        public List<uint> FindCharacterIds()
        {
            List<uint> characterID = new List<uint>();

            foreach (AIPatternDataList list in m_AIPatternList)
            {
                foreach (AIPatternData data in list.m_AIPattenData)
                {
                    AIAction.Type action = data.GetData().GetAction();
                    // Only Create, Change and Split actions name characters, so other actions are
                    // skipped.
                    if (action != AIAction.Type.Create &&
                       action != AIAction.Type.Change &&
                       action != AIAction.Type.Split
                       )
                    {
                        continue;
                    }

                    // base
                    uint ID0 = data.GetData().GetComParam().GetCharacterId0();
                    // Each entry can give up to three character ids; 0 marks an empty slot and is
                    // never added.
                    if (ID0 != 0 && !characterID.Contains(ID0))
                    {
                        characterID.Add(ID0);
                    }

                    uint ID1 = data.GetData().GetComParam().GetCharacterId1();
                    if (ID1 != 0 && !characterID.Contains(ID1))
                    {
                        characterID.Add(ID1);
                    }

                    uint ID2 = data.GetData().GetComParam().GetCharacterId2();
                    if (ID2 != 0 && !characterID.Contains(ID2))
                    {
                        characterID.Add(ID2);
                    }
                }
            }

            return characterID;
        }

        private List<uint> InternalFindCharacterIds(uint characterId)
        {
            List<uint> characterID = new List<uint>();
            return characterID;
        }
    }
}

/*
 * Describes one state. m_SeqId identifies it in the controller's dictionary, in transitions and in
 * skill-use keys, and m_StateType is read as a StateType.Type. m_AIPattenData holds the
 * sub-states, which are addressed by list index; m_Repeat sets how many actions run before a
 * transition, and m_Transit picks the next state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AIPattern
{
    [Serializable]
    public class AIPatternDataList
    {
        public int m_SeqId; // ステート番号
        public int m_StateType; // ステートタイプ
        public List<AIPatternData> m_AIPattenData = new List<AIPatternData>(); // ステート情報
        public AIRepeat m_Repeat = new AIRepeat(); // 繰り返し
        public AIPatternTransit m_Transit = new AIPatternTransit(); // ステート遷移

        public AIPatternDataList() { }

        public int GetSeqId()
        {
            return m_SeqId;
        }
        public int GetRepeatCount()
        {
            return m_Repeat.GetRepeatCount();
        }
        public AIPatternTransit GetTransit()
        {
            return m_Transit;
        }
        public StateType.Type GetStateType()
        {
            return (StateType.Type)m_StateType;
        }
        public bool IsStateType(StateType.Type stateType)
        {
            return GetStateType() == stateType;
        }
    }
}

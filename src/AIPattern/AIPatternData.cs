/*
 * Describes one sub-state of a state. The controller reads m_IsEnable to filter candidates,
 * m_SelectType for the selection weight, m_Data for the action and its parameters, m_Type for the
 * AI type and floor point, m_SubStateType for Transit detection and priority, and m_Transit for
 * interrupt transitions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace AIPattern
{
    [Serializable]
    public class AIPatternData
    {
        public bool m_IsEnable = true;
        public AISelectType m_SelectType = new AISelectType();
        public AIData m_Data = new AIData(); // アクション情報
        public AIType m_Type = new AIType(); // AIType
        public AITurnType m_TurnType = new AITurnType(); // AITurnType
        public AISubStateType m_SubStateType = new AISubStateType(); // サブステート
        public AIPatternTransit m_Transit = new AIPatternTransit(); // 遷移
        public List<AIParameter> m_ParamList = new List<AIParameter>();

        public AIPatternData() { }

        /// <summary>
        /// データ本体が有効か
        /// </summary>
        public bool IsEnable()
        {
            return m_IsEnable;
        }

        public AIData GetData()
        {
            return m_Data;
        }
    }
}

/*
 * Pool entry component that keeps a sequence id and a slot id as serialized fields and ties its
 * in-use state to whether its GameObject is active.
 */
using UnityEngine;

namespace CYSAREX
{
    public class DataObjectPool : MonoBehaviour
    {
        [SerializeField]
        protected int m_SeqId;
        [SerializeField]
        protected int m_SlotId;

        public bool IsUse
        {
            get
            {
                // Reads activeSelf, so an inactive parent does not make this report false.
                return base.gameObject.activeSelf;
            }
            set
            {
                base.gameObject.SetActive(value);
            }
        }

        public int SeqId
        {
            get
            {
                return this.m_SeqId;
            }
            set
            {
                this.m_SeqId = value;
            }
        }

        public int SlotId
        {
            get
            {
                return this.m_SlotId;
            }
            set
            {
                this.m_SlotId = value;
            }
        }
    }
}

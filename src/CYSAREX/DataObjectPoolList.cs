/*
 * Keeps a pool of inactive clones of one DataObjectPool component under a parent GameObject,
 * indexed by list position. Each constructor fills the list through SetObjectEntity, which stamps
 * SlotId with the current list count, so slot ids stay equal to list indices. FindEntityPool hands
 * out the first entry whose IsUse is false and marks it used; when every entry is in use it grows
 * the pool by cloning entry 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace CYSAREX
{
    /// <summary>
    /// 좀 더 빠르고 간단하게 DataObjectPool을 관리하고자 추가
    /// </summary>
    public class DataObjectPoolList<T> where T : DataObjectPool
    {
        /// <summary>
        /// Hides the parameterless constructor so callers must supply a parent object.
        /// </summary>
        private DataObjectPoolList()
        {

        }

        public DataObjectPoolList(GameObject parentObj, string path, int numPool)
        {
            m_ParentObj = parentObj;

            // The loaded asset only serves as the template; only its clones enter the list, so
            // numPool 3 gives slots 0 to 2.
            T entity = Resources.Load(path, typeof(T)) as T;

            for (int i = 0; i < numPool; i++)
            {
                AddObjectEntity(entity);
            }

            entity = null;
        }

        public DataObjectPoolList(GameObject parentObj, int numPool)
        {
            m_ParentObj = parentObj;

            if (numPool < 1)
                return;

            // Here the instantiated template itself becomes slot 0, so the loop below starts at 1
            // and numPool 3 still yields three entries; numPool below 1 leaves the list empty.
            T entity = Utility.Instantiate<T>("entity");

            SetObjectEntity(entity);

            for (int i = 1; i < numPool; i++)
            {
                AddObjectEntity(entity);
            }

        }

        public DataObjectPoolList(GameObject parentObj, T entity, int numPool)
        {
            m_ParentObj = parentObj;

            for (int i = 0; i < numPool; i++)
            {
                AddObjectEntity(entity);
            }
        }


        private T AddObjectEntity(T entity)
        {
            T newObjectEntity = GameObject.Instantiate(entity) as T;

            SetObjectEntity(newObjectEntity);

            return newObjectEntity;
        }

        private void SetObjectEntity(T entity)
        {
            // SlotId is taken before Add, so the first entry gets 0 and FindSlot and the indexer
            // can treat it as a list index; the name becomes the type name plus that id.
            entity.SlotId = m_ObjectPoolList.Count;
            entity.name = entity.GetType() + entity.SlotId.ToString();
            entity.transform.parent = m_ParentObj.transform;
            entity.transform.localPosition = Vector3.zero;
            entity.transform.localScale = Vector3.one;
            entity.transform.localRotation = Quaternion.identity;
            entity.gameObject.SetActive(false);

            m_ObjectPoolList.Add(entity);
        }

        public T FindEntityPool()
        {
            foreach (T objData in m_ObjectPoolList)
            {
                if (!objData.IsUse)
                {
                    objData.IsUse = true;
                    return objData;
                }
            }

            // Every entry is busy, so a clone of entry 0 is appended at slot Count; on an empty
            // pool this index throws.
            return AddObjectEntity(m_ObjectPoolList[0]);
        }

        public T FindSlot(int slotId)
        {
            if (slotId < m_ObjectPoolList.Count)
                return m_ObjectPoolList[slotId];
            else
                return null;
        }

        public T FindSeqId(int seqId)
        {
            foreach (T objData in m_ObjectPoolList)
            {
                if (objData.SeqId == seqId)
                    return objData;
            }

            return null;
        }

        // -- Property
        #region property
        public IEnumerable<T> ObjectPoolList { get { return m_ObjectPoolList; } }
        public T this[int slotId] { get { return m_ObjectPoolList[slotId]; } }
        #endregion

        private GameObject m_ParentObj;
        private List<T> m_ObjectPoolList = new List<T>();
    }
}

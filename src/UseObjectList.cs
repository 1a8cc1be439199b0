/*
 * Pools MonoBehaviour objects for reuse across redraws. Each pass calls Begin, then Get once for
 * each object needed, then End, which hides the slots not handed out in that pass. list and objs
 * are parallel, so slot i holds both the component and its GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 使い回したいオブジェクトの配列のベースクラス
/// </summary>
public abstract class UseObjectList<T> : IEnumerable<T> where T : MonoBehaviour {
    public delegate T CreateT();

    protected int index;
    BetterList<T> list = new BetterList<T>();
    BetterList<GameObject> objs = new BetterList<GameObject>();

    protected UseObjectList() { }

    protected BetterList<T> getList { get { return list; } }

    public int Count { get { return list.size; } }

    /// <summary>
    /// 再利用するために0個目のポインタを指定する
    /// </summary>
    public virtual void Begin() {
        index = 0;
    }

    public virtual T Get() {
        T t;
        if(index < list.size) {
            // A slot whose GameObject was destroyed gets a fresh object in place.
            if(!objs[index]) {
                t = Create();
                list[index] = t;
                objs[index] = t.gameObject;
            }
            objs[index].SetActive(true);
            return list[index++];
        }
        // Past the end, a new object is created and appended, so the pool grows to the largest
        // count ever requested.
        t = Create();
        var obj = t.gameObject;
        obj.SetActive(true);
        ++index;
        list.Add(t);
        objs.Add(obj);
        return t;
    }

    /// <summary>
    /// 未使用のオブジェクトを非アクティブ化する
    /// </summary>
    public virtual void End() {
        while(index < list.size) {
            var obj = objs[index];
            if(obj != null)
                obj.SetActive(false);
            ++index;
        }
    }

    protected virtual T Create() {
        // Uses the creator delegate when it is set; otherwise builds a bare GameObject named obj
        // with a T component.
        if(creator != null)
            return creator();
        return new GameObject( "obj", typeof(T) ).GetComponent<T>();
    }


    /// <summary>
    /// オブジェクトの表示を消す
    /// </summary>
    public virtual void DisableObject() {
        // Like End, this skips destroyed objects.
        for(int i = objs.size - 1; 0 <= i; --i)
            if(objs[i])
                objs[i].SetActive(false);
    }

    /// <summary>
    /// 全てのオブジェクトを削除する
    /// </summary>
    public virtual void Destroy()
    {
        // Destroys each live GameObject, then releases both lists once after the loop.
        for(int i = objs.size - 1; 0 <= i; --i)
            if(objs[i])
                UnityEngine.Object.Destroy(objs[i]);
            objs.Release();
        list.Release();
    }

    /// <summary>
    /// Enumerates every pooled entry, including those End deactivated.
    /// </summary>
    public IEnumerator<T> GetEnumerator() { return list.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

    public UseObjectList<T>.CreateT creator;
}

/*
 * Wraps a List<T> in a serializable class. SetSerializeData stores the given list reference rather
 * than a copy.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



//======================================
// MonoBehaviour継承でcsで記述したListを擬似的にシリアライズするクラス
// インスペクタ上では見えません。
//======================================
[Serializable]
public class SerializeListData<T> {
    public List<T> datas;

    public SerializeListData()
    {
        this.datas = new List<T>();
    }

    public void	SetSerializeData(List<T> _datas){
		this.datas = _datas;
	}
	
}

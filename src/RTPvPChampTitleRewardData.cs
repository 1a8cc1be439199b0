/*
 * Pairs a title id with its reward list. Clone copies the object member-wise, then builds a new
 * list of cloned rewards, so the copy never shares its list with the original.
 */
using System;
using System.Collections.Generic;

using UnityEngine;



//======================================
// 称号報酬データ
//======================================
[Serializable]
public class RTPvPChampTitleRewardData : System.Object {
    public uint	titleId;	// 称号id
    public List<RTPvPChampReward> rewards = new List<RTPvPChampReward>();

    public RTPvPChampTitleRewardData() {
        this.titleId		= 0;
    }


    public RTPvPChampTitleRewardData(uint _id) {
        this.titleId		= _id;
    }

    public RTPvPChampTitleRewardData Clone () {
        RTPvPChampTitleRewardData ret = (RTPvPChampTitleRewardData)this.MemberwiseClone();
        ret.rewards = new List<RTPvPChampReward>();
        foreach (var item in this.rewards) {
            ret.rewards.Add(item.Clone());
        }

        return ret;
    }
}

/*
 * Carries a reward unit's uid, ulv, uexp, uslv and grade; the parameterless constructor leaves all
 * zero, while the others start uexp at 0 and uslv at 1.
 */
using UnityEngine;

public class RTPvPChampRewardUnit
{
    public uint uid;
    public uint ulv;
    public int uexp;
    public int uslv;
    public int grade;
    public RTPvPChampRewardUnit() { }
    public RTPvPChampRewardUnit(uint unitId) {
        uid = unitId;
        ulv = 1;
        uexp = 0;
        uslv = (int) 1;
		grade = (int) 1;
    }
    public RTPvPChampRewardUnit(uint unitId, uint lv, int grade) {
        uid = unitId;
        ulv = lv;
        uexp = 0;
        uslv = (int) 1;
		this.grade = grade;
    }
}

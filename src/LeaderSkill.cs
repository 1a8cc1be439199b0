/*
 * Serializable record of one leader skill's ids and parameters, with a helper that builds a bit
 * mask and a copy method.
 */
using System;

[Serializable]
public class LeaderSkill{
    public int id;

	public string nameLangId = string.Empty;

	public string effectLangId = string.Empty;

	public int stateType = 1;

	public int stateParam;

	public int connectType;
	public int connectParam1;
	public int connectParam2;
	public int connectParam3;
	public int connectParam4;

    public static int GetImmuneMask(params CommonSkillConfig.ImmuneType[] types){
        int mask = 0;
        foreach (var type in types){
            // Sets the bit at each type's enum value, so values 0 and 3 give 1|8 = 9; repeated
            // types change nothing, and no types give 0.
            mask |= (1 << (int)type);
        }
        return mask;
    }

    public LeaderSkill Clone(){
        LeaderSkill ret = (LeaderSkill)this.MemberwiseClone();
        return ret;
    }
}

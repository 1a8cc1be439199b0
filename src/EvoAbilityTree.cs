/*
 * Maps unit IDs to lists of IDs. unitIds must be sorted ascending, and evoIds holds the matching
 * Contents at the same index, so Find can binary-search.
 */
using System.Collections.Generic;

public class EvoAbilityTree
{
    public class Contents
    {
        public List<uint> dat = new List<uint>();

        public Contents()
        {
        }

        public Contents(List<uint> _dat)
        {
            // Copies the input, so later changes to the caller's list don't affect this one.
            dat = new List<uint>(_dat);
        }
        
        public uint this[int indexer]
        {
            get { return dat[indexer]; }
        }
    }

    public List<uint> unitIds = new List<uint>();
    public List<Contents> evoIds = new List<Contents>();

    public EvoAbilityTree()
    {
    }

    public List<uint> Find(uint unitId)
    {
        int len, idx, mx, mn;
        len = unitIds.Count;
        mn = 0;
        mx = len <= 0 ? -1 : len - 1;
        while (mn <= mx) {
            // Example with unitIds 10, 20, 30: finding 25 checks 20 and moves mn to 2, then checks
            // 30 and moves mx to 1. The loop then stops and returns an empty list.
            idx = ((mn + mx) >> 1);
            if (unitId > unitIds[idx]) {
                mn = idx + 1;
            } else if (unitId < unitIds[idx]) {
                mx = idx - 1;
            } else {
                // Returns the stored list itself, so a caller that edits it changes the tree.
                return evoIds[idx].dat;
            }
        }
        return new List<uint>();
    }

    /// <summary>
    /// バイナリファイル名の取得
    /// </summary>
	public static string GetBinName()
	{
		return "UnitDataBin/EvolutionAbilityTable";
    }
}

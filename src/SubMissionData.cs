/// <summary>
/// Holds one sub-mission's id, name and cleared flag, and the parameterless constructor sets these
/// to 0, an empty string and false.
/// </summary>
[System.Serializable]
public class SubMissionData {
    public uint id;
    public string name;
    public bool clear;

    public SubMissionData() {
        id = 0;
        name = string.Empty;
        clear = false;
    }

    public SubMissionData(uint _id, string _name, bool _clear) {
        id = _id;
        name = _name;
        clear = _clear;
    }
}

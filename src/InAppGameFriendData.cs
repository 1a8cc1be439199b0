/*
 * Serializable friend choice made of a use flag and a Net.FriendData. Clone is a field-by-field
 * MemberwiseClone of both.
 */
using UnityEngine;

[System.Serializable]
public class InAppGameFriendData
{
	[SerializeField]
	public bool isUseFriend = false;

	[SerializeField]
	public Net.FriendData friendData = new Net.FriendData();

	public InAppGameFriendData()
	{
	}

	public InAppGameFriendData Clone()
	{
		InAppGameFriendData data = (InAppGameFriendData)MemberwiseClone();

		return data;
	}
}

using UnityEngine;

public class ConnectSkillNoticeTitleEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Lets an animation event or caller remove this effect's whole GameObject.
	/// </summary>
	public void Destroy()
	{
		Destroy(gameObject);
	}
}

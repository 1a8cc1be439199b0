/*
 * Base for story elements. It keeps a list of child objects reparented under it, and at start
 * copies the parent's layer onto itself and onto those children.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StoryDataLibrary : LanguageUtil
{
	public List<GameObject> m_cildDataList = new List<GameObject>();

	protected void Start()
	{
		GameObject bodyObj = transform.gameObject;

		if (transform.parent != null)
		{
			bodyObj.gameObject.layer = transform.parent.gameObject.layer;
			foreach (var cildObj in m_cildDataList)
			{
				cildObj.layer = bodyObj.gameObject.layer;
			}
		}
	}

	public void AddCild(GameObject cild)
	{
		cild.transform.parent = transform;
		m_cildDataList.Add(cild);
	}

	public void RemoveCild(GameObject cild)
	{
		cild.transform.parent = null;
		m_cildDataList.Remove(cild);
	}
}

/*
 * ScriptableObject holding a two-level help tree: main directories, each with a list of sub
 * directories. Every node shares the title, text, language-id, country and rank fields of
 * HelpDirectoryBase. HomeHelpData2 adds, copies and hands out main directories through
 * HelpDirectoryWrapper2, and its getters return clones. HelpMainDirectory edits its own sub list,
 * and its GetList and GetDirectoryData return the stored objects themselves, so edits made through
 * them change the data in place.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HomeHelpData2 : ScriptableObject {

	public HelpDirectoryWrapper2	m_wrapperData;

	public HomeHelpData2()
	{
		m_wrapperData = new HelpDirectoryWrapper2();
	}

	public static string GetDir() { return "Data/Help/"; }
	public static string GetAssetDir() { return "Assets/Resources/Data/Help/"; }
	public static string GetAssetBinDir() { return "Assets/ImportAssets/StringBin/"; }
	public static string GetLocalTextureDir() { return "Assets/SourceResources/HelpTextures/"; }
	/// <summary>
	/// Holds a {0} placeholder, so the result is a format string rather than a usable path.
	/// </summary>
	public static string GetTextureDir()	{ return "Assets/ImportAssets/CommonTextures/{0}/download/"; }
	public static string GetAssetName() { return "HomeHelpData2"; }
	/// <summary>
	/// Gives "Assets/Resources/Data/Help/HomeHelpData2", with no file extension.
	/// </summary>
	public static string GetAssetPath() { return GetAssetDir() + GetAssetName(); }
	public static string GetBinName() { return "StringBin/" + GetAssetName(); }
	public static string GetTextFileName() { return "HelpData2"; }

	// <summary>
	// Add directory in last.
	// </summary>
	public void AddDirectory()
	{
		m_wrapperData.m_mainDirectory.Add(new HelpMainDirectory());
	}

	// <summary>
	// Add directory in Index.
	// </summary>
	public void AddDirectory(int insertIndex)
	{
		m_wrapperData.m_mainDirectory.Insert(insertIndex, new HelpMainDirectory());
	}

	// <summary>
	// Add directory in last.
	// </summary>
	public void AddDirectory(HelpMainDirectory item)
	{
		m_wrapperData.m_mainDirectory.Add(item);
	}

	/// <summary>
	/// The copy takes Title with " (Clone)" appended, isSub, isText, Text, and the sub list via
	/// SetList, which keeps only each sub's Title and Text. Language ids, country id and player
	/// rank start at their defaults.
	/// </summary>
	public void CopyDirectory(int index, bool isInsertEnd)
	{
		HelpMainDirectory item = new HelpMainDirectory();
		item.Title = m_wrapperData.m_mainDirectory[index].Title + " (Clone)";
		item.isSub = m_wrapperData.m_mainDirectory[index].isSub;
		item.isText = m_wrapperData.m_mainDirectory[index].isText;
		item.Text = m_wrapperData.m_mainDirectory[index].Text;
		item.SetList(m_wrapperData.m_mainDirectory[index].GetList());

		// Inserting at index places the copy before its source, which shifts to index + 1.
		if (isInsertEnd)		m_wrapperData.m_mainDirectory.Add(item);
		else					m_wrapperData.m_mainDirectory.Insert(index, item);
	}

	public HelpMainDirectory GetData(int index)
	{
        // Returns a clone, so changes to the result do not reach the stored directory.
        return m_wrapperData.m_mainDirectory[index].Clone();
	}

	public List<HelpMainDirectory> GetList()
	{
		// Each directory is cloned, so both the list and its items can be edited without touching
		// m_wrapperData.
		List<HelpMainDirectory> result = new List<HelpMainDirectory>();

		foreach (HelpMainDirectory item in m_wrapperData.m_mainDirectory)
		{
			result.Add(item.Clone());
		}

		return result;
	}
}

[System.Serializable]
public class HelpDirectoryWrapper2
{
	public List<HelpMainDirectory> m_mainDirectory = new List<HelpMainDirectory>();

	public HelpDirectoryWrapper2()
	{
	}

	/// <summary>
	/// Deep copy: every main directory is cloned, and each of those clones its own sub directories.
	/// </summary>
	public HelpDirectoryWrapper2 Clone()
	{
		HelpDirectoryWrapper2 clone = (HelpDirectoryWrapper2)MemberwiseClone();
		clone.m_mainDirectory = new List<HelpMainDirectory>();

		foreach (HelpMainDirectory item in m_mainDirectory)
		{
			clone.m_mainDirectory.Add(item.Clone());
		}

		return clone;
	}
}

[System.Serializable]
public class HelpDirectoryBase
{
	public int m_countryId = 0;
	public int m_LimitedPlayerRank = 0;

	/// <summary>
	/// Named values for m_countryId. The field itself is a plain int, so nothing limits it to these
	/// three.
	/// </summary>
	public enum CountryId : int
	{
		All = 0,
		JP = 1,
		Global = 2,
	}

	public string m_title = "NoTitle";
	public string m_titleLangId = "NoTitle";
	public string m_text = "NoText";
	public string m_textLangId = "NoText";

	public HelpDirectoryBase()
	{
		m_title = "NoTitle";
		m_titleLangId = "NoTitle";
		m_text = "NoText";
		m_textLangId = "NoText";
		m_countryId = 0;
		m_LimitedPlayerRank = 0;
	}

	public string Title
	{
		get
		{
			return m_title;
		}
		set
		{
			m_title = value;
		}
	}

	public string TitleLangId
	{
		get
		{
			return m_titleLangId;
		}
		set
		{
			m_titleLangId = value;
		}

	}

	public string Text
	{
		get
		{
			return m_text;
		}
		set
		{
			m_text = value;
		}
	}

	public string LangId
	{
		get
		{
			return m_textLangId;
		}
		set
		{
			m_textLangId = value;
		}
	}
}

[System.Serializable]
public class HelpMainDirectory : HelpDirectoryBase
{
	public List<HelpSubDirectory>	m_subDirectory;
	public bool						m_isHelpText = false;
	public bool						m_isSub = true;

	public HelpMainDirectory()
	{
		m_subDirectory = new List<HelpSubDirectory>();
	}

	public bool isSub
	{
		get { return m_isSub; }
		set { m_isSub = value; }
	}

	public bool isText
	{
		get { return m_isHelpText; }
		set { m_isHelpText = value; }
	}

	// <summary>
	// Add SubDirectory in last.
	// </summary>
	public void AddDirectory()
	{
		m_subDirectory.Add(new HelpSubDirectory());
	}

	// <summary>
	// Add SubDirectory in index.
	// </summary>
	public void AddDirectory(int insertIndex)
	{
		m_subDirectory.Insert(insertIndex, new HelpSubDirectory());
	}

	// <summary>
	// Add SubDirectory in last.
	// </summary>
	public void AddDirectory(HelpSubDirectory item)
	{
		m_subDirectory.Add(item);
	}

	/// <summary>
	/// Follows the same rule as HomeHelpData2.CopyDirectory. Only Title (with " (Clone)") and Text
	/// are copied, and a copy that is not appended lands before its source.
	/// </summary>
	public void CopyDirectory(int index, bool isInsertEnd)
	{
		HelpSubDirectory item = new HelpSubDirectory();
		item.Title = m_subDirectory[index].Title + " (Clone)";
		item.Text = m_subDirectory[index].Text;

		if (isInsertEnd)		m_subDirectory.Add(item);
		else					m_subDirectory.Insert(index, item);
	}

	public void DeleteDirectory(int index)
	{
		m_subDirectory.RemoveAt(index);
	}

	public void ClearDirectory()
	{
		m_subDirectory.Clear();
	}

	public void MoveDirectory(bool isNext, int moveTargetIndex)
	{
		// Moves one step: next targets moveTargetIndex + 1 and previous targets moveTargetIndex -
		// 1. The clamp in the other overload keeps items at either end in place.
		MoveDirectory(!isNext ? moveTargetIndex - 1 : moveTargetIndex + 1, moveTargetIndex);
	}

	public void MoveDirectory(int insertIndex, int moveTargetIndex)
	{
		// Clamping to Count - 1 before removal keeps the index valid after RemoveAt. For example,
		// in [A,B,C], moving index 0 to 2 gives [B,C,A]. Moving index 2 to 5 clamps to 2, so C
		// stays last.
		insertIndex = Mathf.Clamp(insertIndex, 0, m_subDirectory.Count - 1);
		HelpSubDirectory temp = m_subDirectory[moveTargetIndex];

		m_subDirectory.RemoveAt(moveTargetIndex);
		m_subDirectory.Insert(insertIndex, temp);
	}

	public HelpSubDirectory GetDirectoryData(int index)
	{
		return m_subDirectory[index];
	}

	public void SetHelpSubDirectory(int index, HelpSubDirectory item)
	{
		m_subDirectory[index] = item;
	}

	public int DirectoryLength
	{
		get { return m_subDirectory.Count; }
	}

	public List<HelpSubDirectory> GetList()
	{
		// Returns the live list. CopyDirectory reads it, and a caller that changes it changes this
		// directory.
		return m_subDirectory;
	}

	public void SetList(List<HelpSubDirectory> list)
	{
		// Builds fresh entries holding only Title and Text, so the result shares nothing with the
		// source items. Their language ids, country and rank are dropped.
		m_subDirectory = new List<HelpSubDirectory>();

		foreach(HelpSubDirectory item in list)
		{
			m_subDirectory.Add(new HelpSubDirectory());
			HelpSubDirectory temp = m_subDirectory[m_subDirectory.Count - 1];
			temp.Title = item.Title;
			temp.Text = item.Text;
			m_subDirectory[m_subDirectory.Count - 1] = temp;
		}
	}

	public HelpMainDirectory Clone()
	{
		// MemberwiseClone copies the strings, ints and flags. Only the sub list needs rebuilding,
		// with each sub cloned.
		HelpMainDirectory clone = (HelpMainDirectory)MemberwiseClone();
		clone.m_subDirectory = new List<HelpSubDirectory>();

		foreach (HelpSubDirectory item in m_subDirectory)
		{
			clone.m_subDirectory.Add(item.Clone());
		}

		return clone;
	}

	/// <summary>
	/// Copies Title, isSub, isText, Text and cloned subs from data. This directory's language ids,
	/// country id and player rank are left as they were.
	/// </summary>
	public void SetData(HelpMainDirectory data)
	{
		this.Title			= data.Title;
		this.isSub			= data.isSub;
		this.isText			= data.isText;
		this.Text			= data.Text;

		m_subDirectory = new List<HelpSubDirectory>();

		foreach (HelpSubDirectory item in data.m_subDirectory)
		{
			m_subDirectory.Add(item.Clone());
		}
	}
}

[System.Serializable]
public class HelpSubDirectory : HelpDirectoryBase
{
	public HelpSubDirectory()
	{
	}

	public HelpSubDirectory Clone()
	{
		HelpSubDirectory clone = (HelpSubDirectory)MemberwiseClone();
		return clone;
	}

	public void SetData(HelpSubDirectory data)
	{
		// Only Title and Text are taken. Language ids, country id and rank stay unchanged.
		this.Title			= data.Title;
		this.Text			= data.Text;
	}
}

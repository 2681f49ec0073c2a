/*
 * Stores a serializable article id and looks up the localized title and description on every read,
 * by appending the id to fixed key prefixes.
 */
using Localization;
using System;
using UnityEngine;

[Serializable]
public class Article
{
	[SerializeField]
	private int id;

	public int Id {
		get { return id; }
		set { id = value; }
	}

	public Article (int id)
	{
		this.id = id;
	}
	
	public string Title
	{
		get
		{
			// For id 3 the key looked up is articleTitle3.
			return LocalizationManager.Instance.GetTextByKey ("articleTitle" + id);
		}
	}

	public string Description
	{
		get
		{
			return LocalizationManager.Instance.GetTextByKey ("articleDesc" + id);
		}
	}

	public override string ToString ()
	{
		return string.Format("[Article: Id={0}]", id);
	}
}

/*
 * Wraps a serializable tip id. A negative id marks a warning, whose title comes from TextService
 * rather than the shared tip title template.
 */
using Localization;
using System;
using UnityEngine;

[Serializable]
public class ArticleDailyTip
{
	[SerializeField]
	private int id;

	public int Id {
		get { return id; }
		set { id = value; }
	}

	public ArticleDailyTip (int id)
	{
		this.id = id;
	}

	public string Title
	{
		get
		{
			if (IsWarning) {
				return TextService.Warning ();
			}
			// All tips share one title template, and its tipID placeholder is filled with the id,
			// so id 5 puts 5 into that template.
			return TextService.ReplacePlaceholders (LocalizationManager.Instance.GetTextByKey ("articleDailyTipTitle"), "tipID", id.ToString());
		}
	}

	public string Description
	{
		get
		{
			// Each tip, warnings included, has its own description key, such as
			// articleDailyTipDesc5 for id 5.
			return LocalizationManager.Instance.GetTextByKey ("articleDailyTipDesc" + Id);
		}
	}

	public bool IsWarning
	{
		get
		{
			return id < 0;
		}
	}

	public override string ToString ()
	{
		return string.Format("[ArticleDailyTip: Id={0}]", id);
	}
}

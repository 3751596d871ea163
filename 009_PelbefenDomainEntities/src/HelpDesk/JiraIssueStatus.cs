/*
 * Holds a Jira issue status with a translated name and a translated full-path name. It also stores
 * the Jira project id as text, plus an optional link to a JiraProject row. The getters read one
 * language and return an empty string when the translation is absent.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class JiraIssueStatus : JiraBaseModel, INameable, IFullPathNameable
	{
		public Translation Name { get; set; }
		public Guid? NameId { get; set; }
		public Translation FullPathName { get; set; }
		public Guid? FullPathNameId { get; set; }

		public string ProjectId { get; set; }
		public JiraProject JiraProject { get; set; }
		public Guid? JiraProjectId { get; set; }

		public string GetName(LanguageCode languageCode)
		{
			return Name?.GetText(languageCode) ?? "";
		}

		/// <summary>
		/// Overwrites only entries that already exist. Entries for other language codes stay
		/// untouched, and a missing EN_US, PL_PL or DE_DE entry is not added. Name must be
		/// non-null, or the loop throws.
		/// </summary>
		public void ChangeName(string en, string pl, string de)
		{
			foreach (var entry in Name.Entries)
			{
				if (entry.LanguageCode == LanguageCode.EN_US)
				{
					entry.Text = en;
				}

				if (entry.LanguageCode == LanguageCode.PL_PL)
				{
					entry.Text = pl;
				}

				if (entry.LanguageCode == LanguageCode.DE_DE)
				{
					entry.Text = de;
				}
			}
		}

		public string GetFullPathName(LanguageCode languageCode)
		{
			return FullPathName?.GetText(languageCode) ?? "";
		}

		/// <summary>
		/// Follows the same rules as ChangeName, applied to FullPathName.
		/// </summary>
		public void ChangeFullPathName(string en, string pl, string de)
		{
			foreach (var entry in FullPathName.Entries)
			{
				if (entry.LanguageCode == LanguageCode.EN_US)
				{
					entry.Text = en;
				}

				if (entry.LanguageCode == LanguageCode.PL_PL)
				{
					entry.Text = pl;
				}

				if (entry.LanguageCode == LanguageCode.DE_DE)
				{
					entry.Text = de;
				}
			}
		}

		public void CreateFullPathName(string en, string pl, string de)
		{
			// Replaces the whole translation rather than editing entries. The key embeds the
			// current Id, so Id must be set first.
			FullPathName = Translation.CreateSystem($"JiraIssueStatus_{Id}_FullPathName", en, pl, de);
		}
	}
}

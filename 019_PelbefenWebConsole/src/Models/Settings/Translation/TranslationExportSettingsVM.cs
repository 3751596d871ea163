/*
 * Modal model for exporting translations. It offers every LanguageCode, highest GetPriority first,
 * and takes back the one language the user chose.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.Translation
{
	public class TranslationExportSettingsVM : ModalContentVM
	{
		public TranslationExportSettingsVM() : base("Translations/Export")
		{
			// Built from Enum.GetValues, so every enum member is listed, including any added
			// later.
			this.AvalaibleLanguages = new SelectList(Enum.GetValues<LanguageCode>().OrderByDescending(l => l.GetPriority()));
		}

		public SelectList AvalaibleLanguages { get; set; }
		public LanguageCode SelectedLanguage { get; set; }
	}
}

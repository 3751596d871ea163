using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Devices;
using Pelbefen.Web.Console.ViewModelMapping.ModalCreatorRequests;
using Pelbefen.Web.DTO.Agent;
using Pelbefen.Web.DTO.Asset.Printer;
using Pelbefen.Web.DTO.CMDB.ServiceItem;
using Pelbefen.Web.DTO.Device;
using Pelbefen.Web.DTO.Document.Folder;
using Pelbefen.Web.DTO.Identity.UserIdentity;
using Pelbefen.Web.DTO.IT;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.Translation
{
	public class TranslationExportSettingsVM : ModalContentVM
	{
		public TranslationExportSettingsVM() : base("Translations/Export")
		{
			// Lists every language code, highest priority first.
			this.AvalaibleLanguages = new SelectList(Enum.GetValues<LanguageCode>().OrderByDescending(l => l.GetPriority()));
		}

		public SelectList AvalaibleLanguages { get; set; }
		public LanguageCode SelectedLanguage { get; set; }
	}
}

/*
 * Edits one translation key for an inline editor, with a text entry per language. Entries are
 * seeded from the available languages. FromDto merges the stored entries with that list so that
 * only the available languages remain. The other methods read or overwrite entry texts by
 * language, copy a non-empty text into blank entries, and HTML-decode every text.
 * TranslationListVM is a plain shape holding an Id, a Key and a list of texts.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.Console.Models.Settings.Translation
{
	public class TranslationInlineVM : ModalContentVM
	{
		/// <summary>
		/// A new model gets a fresh Guid and the key "Empty", so the Required key already holds a
		/// value. Entries stays null unless the overload below is used.
		/// </summary>
		public TranslationInlineVM() : base("Translations/EditableTranslationView")
		{
			Key = "Empty";

			Id = Guid.NewGuid();
		}

		public TranslationInlineVM(List<LanguageCode> avalaibleLanguages) : this()
		{
			Entries = TranslationInlineEntryVM.FromLanguageCodes(avalaibleLanguages);
		}

		public Guid Id { get; set; }

		[Required]
		[Display(Name = "Key")]
		public string Key { get; set; }

		[Display(Name = "Translations")]
		public List<TranslationInlineEntryVM> Entries { get; set; }

		/// <summary>
		/// Returns "-" when Entries is null or has no entry for the language.
		/// </summary>
		public string GetTranslation(LanguageCode languageCode) => Entries?.FirstOrDefault(x => x.LanguageCode == languageCode)?.Text ?? "-";

		[Display(Name = "PL")]
		public string TranslationPl => Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.PL_PL)?.Text ?? "-";

		[Display(Name = "EN")]
		public string TranslationEn => Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.EN_US)?.Text ?? "-";

		/// <summary>
		/// Updates only the first entry with a matching language. An unknown language changes
		/// nothing, and a null Entries throws.
		/// </summary>
		public void SetTranslation(string text, LanguageCode languageCode)
		{
			foreach(var entry in Entries)
			{
				if(entry.LanguageCode == languageCode)
				{
					entry.Text = text;
					return;
				}
			}
		}

		public void SetAllTranslations(string text)
		{
			foreach (var entry in Entries)
			{
				entry.Text = text;
			}
		}

		/// <summary>
		/// Copies the text of the first non-blank entry, in list order, into every blank one. For
		/// example, PL "Tak" and EN "" leave EN as "Tak". Nothing changes when all entries are
		/// blank or none are.
		/// </summary>
		public void TryFillEmptyEntries()
		{
			var emptyEntries = Entries.Where(x => string.IsNullOrWhiteSpace(x.Text)).ToList();
			var notEmptyEntries = Entries.Where(x => !string.IsNullOrWhiteSpace(x.Text)).ToList();

			if (emptyEntries.Any() && notEmptyEntries.Any())
			{
				var randomNotEmptyEntryText = notEmptyEntries.First();
				foreach (var emptyEntry in emptyEntries)
				{
					emptyEntry.Text = randomNotEmptyEntryText.Text;
				}
			}
		}

		public bool HasEmptyEntries() => Entries.Any(x => string.IsNullOrWhiteSpace(x.Text));

		public static TranslationInlineVM FromDto(TranslationDto dto, List<LanguageCode> avalaibleLanguages)
		{
			// The initializer replaces the entries the constructor seeded. A null dto.Entries
			// becomes an empty list, which AddMissingTranslations then fills.
			var vm = new TranslationInlineVM(avalaibleLanguages)
			{
				Id = dto.Id,
				Key = dto.Key ?? "Empty",
				Entries = dto.Entries?.ConvertAll(y => new TranslationInlineEntryVM {
					Id = y.Id,
					LanguageCode = y.LanguageCode,
					Text = y.Text
				}) ?? new()
			};

			vm.AddMissingTranslations(avalaibleLanguages);

			return vm;
		}

		/// <summary>
		/// First adds a blank entry for each available language that has none, then removes entries
		/// in languages that are not available. For example, stored [PL, DE] with available [PL,
		/// EN] gives [PL, EN], with EN blank. Duplicate stored entries for one language are all
		/// kept.
		/// </summary>
		public void AddMissingTranslations(List<LanguageCode> avalaibleLanguages)
		{
			var emptyTranslations = TranslationInlineEntryVM.FromLanguageCodes(avalaibleLanguages);

			foreach (var emptyEntry in emptyTranslations)
			{
				if (!Entries.Any(x => x.LanguageCode == emptyEntry.LanguageCode))
				{
					Entries.Add(emptyEntry);
				}
			}

			Entries.RemoveAll(x => !emptyTranslations.Any(y => y.LanguageCode == x.LanguageCode));
		}

		public void HtmlDecodeEntries()
		{
			foreach (var entry in Entries)
			{
				entry.Text = HttpUtility.HtmlDecode(entry.Text);
			}
		}
	}

	public class TranslationListVM
	{
		public Guid Id { get; set; }
		public string Key { get; set; }
		public List<string> Entries { get; set; }
	}
}

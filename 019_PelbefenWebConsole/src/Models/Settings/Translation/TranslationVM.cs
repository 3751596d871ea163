/*
 * Full translation model for the list and edit views. It has a system flag, a context taken from
 * the key, and one display column per fixed language. FromDto maps the stored entries and adds
 * blanks for available languages that lack one. It then drops entries in languages that are not
 * available and sorts the entries by language priority.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.Translation
{
	public class TranslationVM : ModalContentVM
	{
		public TranslationVM() : base("Translations/EditableTranslationView")
		{
		}

		/// <summary>
		/// Only this overload sets Entries and the "Empty" key. The parameterless constructor
		/// leaves both null.
		/// </summary>
		public TranslationVM(IEnumerable<LanguageCode> avalaibleLanguages) : this()
		{
			Entries = TranslationEntryVM.FromLanguageCodes(avalaibleLanguages);
			Key = "Empty";
		}

		public Guid Id { get; set; }

		[Required]
		[Display(Name = "Key")]
		public string Key { get; set; }

		[Display(Name = "Is system")]
		public bool IsSystem { get; set; }

		[Display(Name = "Translations")]
		public List<TranslationEntryVM> Entries { get; set; }

		/// <summary>
		/// What the key belongs to: its part before the first '_' (e.g. "SLADefinition" for
		/// "SLADefinition_{id}_Name"), or "-" for a key without one.
		/// </summary>
		[Display(Name = "Context")]
		public string ContextDisplay => Key != null && Key.IndexOf('_') > 0 ? Key.Substring(0, Key.IndexOf('_')) : "-";

		/// <summary>
		/// Returns "-" when Entries is null or has no entry for the language. The fixed-language
		/// properties below follow the same rule.
		/// </summary>
		public string GetTranslation(LanguageCode languageCode) => Entries?.FirstOrDefault(x => x.LanguageCode == languageCode)?.Text ?? "-";

		[Display(Name = "PL")]
		public string TranslationPl => Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.PL_PL)?.Text ?? "-";

		[Display(Name = "EN")]
		public string TranslationEn => Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.EN_US)?.Text ?? "-";

		[Display(Name = "DE")]
		public string TranslationDe => Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.DE_DE)?.Text ?? "-";

		[Display(Name = "ES")]
		public string TranslationEs => Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.ES_ES)?.Text ?? "-";

		[Display(Name = "FR")]
		public string TranslationFr => Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.FR_FR)?.Text ?? "-";

		[Display(Name = "VI")]
		public string TranslationVi => Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.VI_VN)?.Text ?? "-";

		[Display(Name = "NL")]
		public string TranslationNl => Entries?.FirstOrDefault(x => x.LanguageCode == LanguageCode.NL_NL)?.Text ?? "-";

		public static TranslationVM FromDto(TranslationDto dto, IEnumerable<LanguageCode> avalaibleLanguages)
		{
			// Key is copied as is and may stay null, unlike TranslationInlineVM.FromDto, which
			// falls back to "Empty". A null key makes ContextDisplay return "-".
			var vm = new TranslationVM
			{
				Id = dto.Id,
				Key = dto.Key,
				IsSystem = dto.IsSystem,
				Entries = dto.Entries?.ConvertAll(y => new TranslationEntryVM {
					Id = y.Id,
					LanguageCode = y.LanguageCode,
					Text = y.Text
				}) ?? new()
			};

			// Merges the stored entries with the available languages. For example, stored [EN, FR]
			// with available [PL, EN] adds PL and removes FR, which leaves [EN, PL] before
			// sorting.
			var emptyEntries = TranslationEntryVM.FromLanguageCodes(avalaibleLanguages);
			foreach (var emptyEntry in emptyEntries)
			{
				if (!vm.Entries.Any(x => x.LanguageCode == emptyEntry.LanguageCode))
				{
					vm.Entries.Add(emptyEntry);
				}
			}

			vm.Entries.RemoveAll(x => !emptyEntries.Any(y => y.LanguageCode == x.LanguageCode));

			// Sorts the entries with the highest GetPriority first. OrderByDescending is stable,
			// so entries of equal priority keep their merged order. The sorted result replaces the
			// list with a new one.
			vm.Entries = vm.Entries.OrderByDescending(x => x.LanguageCode.GetPriority()).ToList();

			return vm;
		}
	}
}

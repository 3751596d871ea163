/*
 * Builds a warehouse view model from a DTO and the available languages. Name and description
 * become translation editors, kept alongside the ready translated strings, the code, the default
 * flag and the creation date.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;
using wdtoVM = Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.Web.Console.Models.Warehouse
{
    public class WarehouseVM
    {
        public Guid Id { get; set; }

		[Display(Name = "Name")]
		public TranslationInlineVM Name { get; set; }

		[Display(Name = "Name")]
		public string NameTranslated { get; set; }

		[Display(Name = "Description")]
		public TranslationInlineVM Description { get; set; }

		[Display(Name = "Description")]
		public string DescriptionTranslated { get; set; }

		[Display(Name = "Warehouse code")]
		public string Code { get; set; }

		[Display(Name = "Default")]
		public bool IsDefault { get; set; }

		[Display(Name = "Created date")]
		public DateTime CreatedDate { get; set; }

		/// <summary>
		/// This is the only constructor, so each instance needs a DTO and a language list.
		/// </summary>
		public WarehouseVM(wdtoVM.WarehouseDto dto, List<LanguageCode> avalaibleLanguages)
		{
			Id = dto.Id;
			Name = TranslationInlineVM.FromDto(dto.Name, avalaibleLanguages);
			// A null description yields an empty editor for the available languages, while the
			// name goes to FromDto without a null check.
			Description = dto.Description is null ? new TranslationInlineVM(avalaibleLanguages) : TranslationInlineVM.FromDto(dto.Description, avalaibleLanguages);
			Code = dto.Code;
			NameTranslated = dto.NameTranslated;
			DescriptionTranslated = dto.DescriptionTranslated;
			CreatedDate = dto.CreatedDate;
			IsDefault = dto.IsDefault;
		}
	}
}

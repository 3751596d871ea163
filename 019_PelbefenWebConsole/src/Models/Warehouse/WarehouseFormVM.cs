/*
 * Backs the warehouse modal form rendered from the Warehouses/WarehouseForm view, with a
 * translated name and description, a code and a default flag. Every constructor chains to the
 * parameterless one, which sets the view path. The language-list constructor prepares empty
 * translation editors for a new warehouse, and the DTO constructor fills them for editing.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;
using wdtoVM = Pelbefen.Web.DTO.Warehouse;

namespace Pelbefen.Web.Console.Models.Warehouse
{
	public class WarehouseFormVM : ModalContentVM
    {
        public Guid Id { get; set; }

        [Required]
		[Display(Name = "Name")]
		public Guid? NameId { get; set; }

		[Display(Name = "Name")]
		[TranslationRequired]
		public TranslationInlineVM Name { get; set; }

		[Required]
		[Display(Name = "Description")]
		public Guid? DescriptionId { get; set; }

		[Display(Name = "Description")]
		public TranslationInlineVM Description { get; set; }

		[Display(Name = "Default")]
		public bool IsDefault { get; set; }

		[Required]
		[Display(Name = "Warehouse code")]
		public string Code { get; set; }

		public WarehouseFormVM() : base("Warehouses/WarehouseForm")
        {
            
        }

        public WarehouseFormVM(List<LanguageCode> avalaibleLanguages) : this()
        {
			Name = new TranslationInlineVM(avalaibleLanguages);
			Description = new TranslationInlineVM(avalaibleLanguages);

			// Each new translation editor gets a freshly generated id before the form is shown.
			Name.Id = Guid.NewGuid();
			Description.Id = Guid.NewGuid();
		}

        public WarehouseFormVM(wdtoVM.WarehouseDto dto, List<LanguageCode> avalaibleLanguages) : this() 
        {
            Id = dto.Id;
            Name = TranslationInlineVM.FromDto(dto.Name, avalaibleLanguages);
            // A missing description becomes an empty editor over the available languages, so the
            // view always has one; the name goes to FromDto without such a check.
            Description = dto.Description is null? new TranslationInlineVM(avalaibleLanguages) : TranslationInlineVM.FromDto(dto.Description, avalaibleLanguages);
            Code = dto.Code;
            NameId= dto.NameId;
			DescriptionId = dto.DescriptionId;
            IsDefault= dto.IsDefault;
		}
	}
}

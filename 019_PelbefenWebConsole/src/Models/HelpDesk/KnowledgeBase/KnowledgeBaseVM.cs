/*
 * Editable modal model for a knowledge base, rendered with the
 * KnowledgeBases/EditableKnowledgeBaseView view. Name and Description are per-language translation
 * sets checked by the translation attributes. NameTranslated and DescriptionTranslated hold the
 * single resolved text used for display. Building from a DTO copies the stored fields and expands
 * both translations against the available languages. TryFillEmptyTranslations can then fill blank
 * language entries.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Reports.KnowledgeBase;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase
{
	public class KnowledgeBaseVM : ModalContentVM
	{

		public Guid Id { get; set; }

		[Display(Name = "Name")]
		public string NameTranslated { get; set; }
		[Display(Name = "Name")]
		public Guid? NameId { get; set; }
		[Display(Name = "Name")]
		[TranslationRequired]
		[TranslationMaxLength(255)]
		public TranslationInlineVM Name { get; set; }

		[Display(Name = "Description")]
		public string DescriptionTranslated { get; set; }

		[Display(Name = "Description")]
		public Guid? DescriptionId { get; set; }

		[Display(Name = "Description")]
		[TranslationMaxLength(512)]
		public TranslationInlineVM Description { get; set; }

		[Display(Name = "Color")]
		public string Color { get; set; }

		public bool System { get; set; }

		[Display(Name = "Link")]
		public string Link { get; set; }

		[Display(Name = "Filter")]
		public KnowledgeBaseFilterVM Filter { get; set; }

		public string Filters { get; set; }

		/// <summary>
		/// The null-conditional calls let this run on a model whose translation sets were never
		/// created, such as one made by the parameterless constructor.
		/// </summary>
		public void TryFillEmptyTranslations()
		{
			Name?.TryFillEmptyEntries();
			Description?.TryFillEmptyEntries();
		}
		/// <summary>
		/// Chains to the parameterless constructor for the view path, then starts both translation
		/// sets empty for the given languages.
		/// </summary>
		public KnowledgeBaseVM(List<LanguageCode> avalaibleLanguages) : this()
		{
			Name = new TranslationInlineVM(avalaibleLanguages);
			Description = new TranslationInlineVM(avalaibleLanguages);
		}


		public KnowledgeBaseVM() : base("KnowledgeBases/EditableKnowledgeBaseView")
		{
		}

		/// <summary>
		/// NameId, DescriptionId, Filter and Filters are left unset here, so callers that need them
		/// must assign them afterwards.
		/// </summary>
		public KnowledgeBaseVM(Pelbefen.Web.DTO.HelpDesk.KnowledgeBase.KnowledgeBaseDto dto, List<LanguageCode> avalaibleLanguages) : base("KnowledgeBases/EditableKnowledgeBaseView")
		{
			this.Id = dto.Id;
			this.Name = TranslationInlineVM.FromDto(dto.Name, avalaibleLanguages);
			this.Description = TranslationInlineVM.FromDto(dto.Description, avalaibleLanguages);
			this.NameTranslated = dto.NameTranslated;
			this.DescriptionTranslated = dto.DescriptionTranslated;
			this.Color = dto.Color;
			this.System = dto.System;
			this.Link = dto.Link;
		}
	}
}

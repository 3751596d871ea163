/*
 * Inline editor for a knowledge base post status, with a translated name, an order index and an
 * optional system status code. It opens in the status editing modal view.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePostStatus
{
    public class KnowledgeBastPostStatusInlineVM : ModalContentVM
    {
		public Guid? Id { set; get; }

		[Display(Name = "Name")]
		public string NameTranslated { get; set; }

		[Required]
		[Display(Name = "Name")]
		public Guid? NameId { set; get; }

		[Display(Name = "Name")]
		[TranslationRequired]
		public TranslationInlineVM Name { set; get; }

		[Display(Name = "Order index")]
		public int? OrderIndex { set; get; }

		public EKnowledgeBasePostStatus? SystemStatusCode { set; get; }

        public KnowledgeBastPostStatusInlineVM() : base("KnowledgeBasePostStatus/EditableKnowledgeBasePostStatusView")
        {

        }

        /// <summary>
        /// Chains to the parameterless constructor for the view path, then prepares a name editor
        /// for each language. Without this constructor, Name stays null.
        /// </summary>
        public KnowledgeBastPostStatusInlineVM(List<LanguageCode> avalaibleLanguages) : this()
        {
			Name = new TranslationInlineVM(avalaibleLanguages);
		}
    }
}

/*
 * Builds read-only modal content for a knowledge base or one of its categories, always rendered
 * with the KnowledgeBases/DetailsView view. Which constructor runs decides whether CategoryId is
 * filled.
 */
using Pelbefen.Web.Console.Models.Settings.Translation;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase
{
	public class KnowledgeBaseDetailsVM : ModalContentVM
	{
		[Display(Name = "Name")]
		public string Name { get; set; }


		[Display(Name = "Description")]
		public string Description { get; set; }

		public Guid KnowledgeBaseId { get; set; }
		public Guid? CategoryId { get; set; }

		public KnowledgeBaseDetailsVM() : base("KnowledgeBases/DetailsView")
		{
		}

		public KnowledgeBaseDetailsVM(KnowledgeBaseVM knowledgeBaseVM) : base("KnowledgeBases/DetailsView")
		{
			Name = knowledgeBaseVM.NameTranslated;
			Description = knowledgeBaseVM.DescriptionTranslated;
			KnowledgeBaseId = knowledgeBaseVM.Id;
		}

		/// <summary>
		/// Category variant. KnowledgeBaseId comes from the category's own knowledge base
		/// reference, and this is the only constructor that sets CategoryId; the other two leave it
		/// null.
		/// </summary>
		public KnowledgeBaseDetailsVM(KnowledgeBaseCategory.KnowledgeBaseCategoryVM knowledgeBaseCategoryVM) : base("KnowledgeBases/DetailsView")
		{
			Name = knowledgeBaseCategoryVM.NameTranslated;
			Description = knowledgeBaseCategoryVM.DescriptionTranslated;
			KnowledgeBaseId = knowledgeBaseCategoryVM.KnowledgeBaseId;
			CategoryId = knowledgeBaseCategoryVM.Id;
		}
	}
}

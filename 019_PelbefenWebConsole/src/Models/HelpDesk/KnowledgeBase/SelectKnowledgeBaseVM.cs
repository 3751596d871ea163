/*
 * Modal content for picking one knowledge base. The id is nullable so that an empty selection
 * fails the Required check with its message.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase
{
	public class SelectKnowledgeBaseVM : ModalContentVM
	{
			[Required(ErrorMessage = "Knowledgebase is required!")]
			[Display(Name = "Knowledgebase")]
			public Guid? KnowledgeBaseId { get; set; }

		public SelectKnowledgeBaseVM() : base("KnowledgeBases/Select")
		{
		}
	}
}

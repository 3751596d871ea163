/*
 * Flat list row for a knowledge base post, holding its id and title plus the knowledge base and
 * category names as plain text.
 */
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost
{
	public class KnowledgeBasePostListVM
	{
		public Guid Id { get; set; }

		public string Title { get; set; }

		public string KnowledgeBaseName { get; set; }

		public string KnowledgeBaseCategoryName { get; set; }

		public KnowledgeBasePostListVM()
		{
		}
	}
}

/*
 * Link record between one knowledge base post and one tag, holding both foreign keys alongside the
 * optionally loaded models.
 */
using Pelbefen.Web.Console.Models.Core.Tag;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost
{
	public class KnowledgeBasePostTagVM
	{
		public Guid Id { get; set; }

		public Guid KnowledgeBasePostId { get; set; }

		public KnowledgeBasePostVM KnowledgeBasePost { get; set; }

		public Guid TagId { get; set; }

		public TagVM Tag { get; set; }
	}
}

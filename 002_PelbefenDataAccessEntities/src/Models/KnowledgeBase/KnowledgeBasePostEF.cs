using System.ComponentModel.DataAnnotations;
namespace Pelbefen.DataAccess.Entities.Models.KnowledgeBase;

/// Knowledge base article from external, related source.
public class KnowledgeBasePostEF : BasicEntity
{
	/// URI to find external information.
	[StringLength(50)]
	public String Link { get; set; }

	/// Knowledge base FK.
	public Guid KnowledgeBaseEFId { get; set; }

	/// Parent knowledge article.
	public KnowledgeBaseEF KnowledgeBaseEF { get; set; }
}


namespace Pelbefen.DataAccess.Entities.Models.KnowledgeBase;

/// Knowledge base article.
public class KnowledgeBaseEF : SoftDeleteEntity
{
	/// Main content.
	public String Content { get; set; }

	/// Knowledge base category (FK).
	public Guid KnowledgeBaseCategoryId { get; set; }

	/// Related category.
	public KnowledgeBaseCategoryEF KnowledgeBaseCategoryEF { get; set; }

	/// Key words for category based searching.
	public String Tags { get; set; }

	/// Review status.
	public EnumKnowldeBaseStatus Status { get; set; }

	/// Knowledge base posts associated with this article.
	public ICollection<KnowledgeBasePostEF> KnowledgeBasePostEFs { get; set; } = new HashSet<KnowledgeBasePostEF>();
}

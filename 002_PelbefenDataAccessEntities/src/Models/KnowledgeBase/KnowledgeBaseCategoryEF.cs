namespace Pelbefen.DataAccess.Entities.Models.KnowledgeBase;

/// Knowledge base category.
public class KnowledgeBaseCategoryEF : SoftDeleteEntity
{
	/// Category name.
	public String Name { get; set; }

	/// Category description.
	public String? Description { get; set; }
}

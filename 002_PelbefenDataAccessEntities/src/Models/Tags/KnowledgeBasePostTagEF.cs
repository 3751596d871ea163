namespace Pelbefen.DataAccess.Entities.Models.Tags;

/// <summary>
/// Row of the KnowledgeBasePostTags table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class KnowledgeBasePostTagEF : HorizonEntityBase
{
    public Guid KnowledgeBasePostId { get; set; }
    public KnowledgeBasePostEF KnowledgeBasePost { get; set; }
    public Guid TagId { get; set; }
    public TagEF Tag { get; set; }
}

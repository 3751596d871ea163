namespace Pelbefen.DataAccess.Entities.Models.Tags;

/// <summary>
/// Row of the IssueTags table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class IssueTagEF : HorizonEntityBase
{
    public Guid IssueId { get; set; }
    public Guid TagId { get; set; }
    public TagEF Tag { get; set; }
}

using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.UserConfiguration;

/// <summary>
/// Offers a list view to the members of a conditional group, optionally as their default.
/// </summary>
public class UIViewDefinitionUserConditionalGroup : BaseModel
{
    public Guid UIViewDefinitionId { get; set; }
    public Guid UserConditionalGroupId { get; set; }
    public bool IsDefault { get; set; }
    public bool IsSelected { get; set; }
}

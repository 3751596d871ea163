namespace Pelbefen.Web.DTO.Settings.UIViewDefinition;

/// <summary>
/// A conditional user group that a view is offered to.
/// </summary>
public class UIViewDefinitionUserConditionalGroupDto
{
    public Guid Id { get; set; }
    public Guid UIViewDefinitionId { get; set; }
    public Guid UserConditionalGroupId { get; set; }
    public bool IsDefault { get; set; }
    public bool IsSelected { get; set; }
}

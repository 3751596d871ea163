/*
 * Carries a Required form key and the tab order as one optional string.
 */
namespace Pelbefen.Web.DTO.Core.FormAttribute.Commands;

public class UpdateOrderFormAttributeTabsCommand : Command
{
    [Required]
    public Guid FormId { get; set; }

    public string? TabOrder { get; set; }
}

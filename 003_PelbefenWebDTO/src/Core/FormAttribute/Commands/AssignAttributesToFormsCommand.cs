/*
 * Carries form keys, attribute keys and a TabName that starts as an empty string rather than null.
 */
namespace Pelbefen.Web.DTO.Core.FormAttribute.Commands;

public class AssignAttributesToFormsCommand : Command
{
    public List<Guid> FormIds { get; set; }

    public List<Guid> AttributeIds { get; set; }

    public string TabName { get; set; } = "";
}

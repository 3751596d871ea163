using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;

/// <summary>
/// Copies grid settings and/or data filters of one view onto other views, replacing theirs.
/// </summary>
public class ImportUIViewDefinitionCommand : Command
{
    public Guid SourceUIViewDefinitionId { get; set; }
    public List<Guid> DestinationUIViewDefinitionIds { get; set; }
    public bool ImportGridSettings { get; set; }
    public bool ImportViewSettings { get; set; }
}

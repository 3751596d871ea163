using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;

/// <summary>
/// Turns the active flag of several SLA definitions on or off together.
/// </summary>
public class SLADefinitionBulkToggleCommand : BulkToggleCommand
{
}

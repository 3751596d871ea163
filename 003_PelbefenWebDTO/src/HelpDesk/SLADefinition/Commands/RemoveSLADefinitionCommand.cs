using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;

/// <summary>
/// Removes an SLA definition. All fields come from DeleteCommand.
/// </summary>
public class RemoveSLADefinitionCommand : DeleteCommand
{
}

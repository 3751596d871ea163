using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;

/// <summary>
/// Copies the settings and filters of view Id onto the users' own copies of it.
/// </summary>
public class ResetViewForAllCommand : UpdateCommand
{
}

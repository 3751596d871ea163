/*
 * Update request for a keyed UI setting, with the same nullable Value and view link.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.UIConfiguration.Commands;

public class UpdateUIConfigurationCommand : UpdateCommand
{
    public string Key { get; set; }
    public string? Value { get; set; }
    public Guid? UIViewDefinitionId { get; set; }
}

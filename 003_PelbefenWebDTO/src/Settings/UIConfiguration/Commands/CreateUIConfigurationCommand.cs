/*
 * Create request for a keyed UI setting; both Value and the view definition id may be null.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.UIConfiguration.Commands;

public class CreateUIConfigurationCommand : CreateCommand
{
    public string Key { get; set; }
    public string? Value { get; set; }
    public Guid? UIViewDefinitionId { get; set; }
}

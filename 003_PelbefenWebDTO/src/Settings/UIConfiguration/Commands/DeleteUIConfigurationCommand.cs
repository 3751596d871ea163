/*
 * Empty DeleteCommand subclass for removing a UI configuration entry.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.UIConfiguration.Commands;

public class DeleteUIConfigurationCommand : DeleteCommand
{
}

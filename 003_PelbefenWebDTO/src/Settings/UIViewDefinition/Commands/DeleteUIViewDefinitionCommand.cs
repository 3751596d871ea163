/*
 * Empty DeleteCommand subclass for removing a saved view definition.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;

public class DeleteUIViewDefinitionCommand : DeleteCommand
{
}

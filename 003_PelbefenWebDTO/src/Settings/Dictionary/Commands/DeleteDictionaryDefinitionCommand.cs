/*
 * Delete request for a dictionary definition, adding nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Dictionary.Commands;

public class DeleteDictionaryDefinitionCommand : DeleteCommand
{
}

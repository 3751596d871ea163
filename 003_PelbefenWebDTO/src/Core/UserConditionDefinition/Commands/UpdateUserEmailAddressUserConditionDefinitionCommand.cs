/*
 * Updates an email-address condition; it carries only Value, without the attribute definition id
 * that the create command has.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class UpdateUserEmailAddressUserConditionDefinitionCommand : UpdateUserConditionDefinitionCommand
	{
		public string Value { get;set; }
	}
}

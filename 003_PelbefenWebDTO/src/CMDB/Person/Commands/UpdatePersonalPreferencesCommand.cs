/*
 * Replaces the preferences of the object named by the inherited Id with one
 * PersonalPreferencesDto.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.DTO.CMDB.Person.Commands
{
	public class UpdatePersonalPreferencesCommand : UpdateCommand
	{
		public PersonalPreferencesDto Preferences { get; set; }
	}
}

/*
 * Adds no members, so a delete request carries only what DeleteCommand defines.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Organization.Commands
{
  public class DeleteOrganizationCommand : DeleteCommand
  {
  }
}

/*
 * Adds no members, so deletion uses only what DeleteCommand defines.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.OrganizationType.Commands
{
  public class DeleteOrganizationTypeCommand : DeleteCommand
  {
  }
}

/*
 * MediatR request with no parameters; its handler returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOurOrganizationLogoFileResourceIdQuery : IRequest<ICommandResult>
  {
  }
}

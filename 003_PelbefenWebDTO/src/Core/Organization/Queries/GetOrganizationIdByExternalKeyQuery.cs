/*
 * MediatR query that looks up an organization by its ExternalKey string and returns an
 * ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationType.Queries;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationIdByExternalKeyQuery : IRequest<ICommandResult>
  {
    public string ExternalKey { get; set; }
  }
}

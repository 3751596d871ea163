/*
 * MediatR query returning an ICommandResult for a SystemCode; unlike GetOrganizationTypeIdQuery
 * the code is non-nullable, so an unset value arrives as Guid.Empty.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationType.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationByTypeQuery : BaseQuery, IRequest<ICommandResult>
  {
    public Guid SystemCode { get; set; }
  }
}

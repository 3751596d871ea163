/*
 * MediatR request whose handler answers with a bool for the given OrganizationId.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetExistsOrganizationWithIdQuery: IRequest<bool>
  {
    public Guid OrganizationId { get; set; }
  }
}

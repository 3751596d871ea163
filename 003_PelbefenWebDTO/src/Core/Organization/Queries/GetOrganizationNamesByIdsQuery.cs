/*
 * MediatR query carrying organization ids for an ICommandResult; the list has no initializer and
 * is null until set.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.Organization.Queries
{
  public class GetOrganizationNamesByIdsQuery : IRequest<ICommandResult>
  {
    public List<Guid> OrganizationIds { get; set; }
  }
}

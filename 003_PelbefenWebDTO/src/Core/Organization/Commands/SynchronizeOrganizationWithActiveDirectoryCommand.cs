/*
 * A MediatR request that pairs a synchronization configuration id with an organization unit id;
 * its handler returns an untyped object.
 */
using MediatR;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Organization.Commands
{
  public class SynchronizeOrganizationWithActiveDirectoryCommand : IRequest<object>
  {
    public Guid ADSynchronizationConfigurationId { get; set; }
    public Guid OrganizationUnitId { get; set; }
  }
}

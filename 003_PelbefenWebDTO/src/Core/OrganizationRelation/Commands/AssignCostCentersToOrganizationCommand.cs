/*
 * Create command that assigns several cost centers, by id, to one organization.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.Core.OrganizationRelation.Commands
{
  public class AssignCostCentersToOrganizationCommand : CreateCommand
  {
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public System.Guid OrganizationId { get; set; }

    /// <summary>
    /// Required on a list fails only when it is null, so an empty list passes validation and
    /// assigns nothing.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public List<System.Guid> CostCenterIds { get; set; }
  }
}

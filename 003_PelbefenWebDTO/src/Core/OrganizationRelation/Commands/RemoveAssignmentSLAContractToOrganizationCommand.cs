/*
 * Delete command removing one SLA contract link from one organization; as both ids are value-type
 * Guids, Required always passes, even for Guid.Empty.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.Core.OrganizationRelation.Commands
{
  public class RemoveAssignmentSLAContractToOrganizationCommand : DeleteCommand
  {
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public System.Guid OrganizationId { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public System.Guid SLAContractId { get; set; }
  }
}

/*
 * Carries the input for creating an organization: CreateCommand plus a logo reference, a required
 * organization type, a disabled flag, a member email mask and attribute values.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.Core.Organization.Commands
{
  public class CreateOrganizationCommand : CreateCommand
  {
    public Guid? LogoFileResourceId { get; set; }

    /// <summary>
    /// Required never fails on a non-nullable Guid, so an unset type arrives as Guid.Empty and
    /// still passes this check.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid OrganizationTypeId { get; set; }

    public bool Disabled { get; set; }

    public string MemberEmailMask { get; set; }

    public List<AttributeValueForManipulationDto> AttributeValueList { get; set; }

  }
}

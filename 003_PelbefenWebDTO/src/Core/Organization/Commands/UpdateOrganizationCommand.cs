/*
 * Update counterpart of CreateOrganizationCommand with the same fields, but OrganizationTypeId has
 * no validation attribute here, and only LogoFileResourceId may be null among the Guids.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.Organization.Commands
{
  public class UpdateOrganizationCommand : UpdateCommand
  {
    public Guid? LogoFileResourceId { get; set; }

    public Guid OrganizationTypeId { get; set; }

    public bool Disabled { get; set; }

    public string MemberEmailMask { get; set; }

    public List<AttributeValueForManipulationDto> AttributeValueList { get; set; }
  }
}

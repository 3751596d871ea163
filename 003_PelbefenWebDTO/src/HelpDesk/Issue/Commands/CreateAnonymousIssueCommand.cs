/*
 * Create command that names a tenant by a non-nullable id and may carry a list of attribute
 * values. It adds no token or access key member.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CreateAnonymousIssueCommand : CreateCommand
{
    public Guid TenantId { get; set; }
    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
}

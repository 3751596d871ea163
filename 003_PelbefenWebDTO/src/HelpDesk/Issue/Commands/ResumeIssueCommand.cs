/*
 * Update command whose only added member is an optional list of attribute values.
 */
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class ResumeIssueCommand : UpdateCommand
{    
    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }

}

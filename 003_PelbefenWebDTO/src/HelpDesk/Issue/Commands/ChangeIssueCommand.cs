/*
 * Update command carrying an optional priority id, an optional integer action type with a
 * parameters string, and an optional list of attribute values. Every added member is nullable, so
 * a caller can send any subset of them.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class ChangeIssueCommand : UpdateCommand
{
    public Guid? IssuePriorityId { get; set; }    
    public int? ActionType { get; set; }            
    public string? ActionParameters { get; set; }
    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }

}

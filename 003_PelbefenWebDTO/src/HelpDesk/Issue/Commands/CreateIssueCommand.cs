/*
 * Create command whose added members are all nullable except IsTemplate, which defaults to false.
 * It carries type, category and mailbox configuration ids, the author agent id and IP address, an
 * external key, attribute values and attachment ids.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CreateIssueCommand : CreateCommand
{        
    public Guid? IssueTypeId { get; set; }
    public Guid? IssueCategoryId { get; set; }
    public Guid? MailBoxConfigurationId { get; set; }
    public int? AuthorAgentId { get; set; }
    public string? AuthorIPAddress { get; set; }
    public string? ExternalKey { get; set; }
    public bool IsTemplate { get; set; }

    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }

    /// <summary>
    /// Attachment ids travel as their own nullable list of Guids, separate from the attribute
    /// values.
    /// </summary>
    public List<Guid>? ContentAttachmentIds { get; set; }
}

/*
 * Request payload for adding a comment, with attachments, to an issue; the access key is bound
 * from the query string as "accessKey" rather than from the request body.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;

public class CreateAnonymousIssueCommentCommand : CreateCommand
{

    public Guid DralaDexId { get; set; }
    public string Content { get; set; }
    public Guid IssueId { get; set; }
    [FromQuery(Name = "accessKey")]
    public string AccessKey { get; set; }

    public List<IssueCommentAttachmentDto> Attachments { get; set; }
}

/*
 * Create request recording a preview for one issue ID.
 */
using System;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePreview.Commands;

public class CreateIssuePreviewCommand : CreateCommand
{ 
    public Guid IssueId { get; set; }
}

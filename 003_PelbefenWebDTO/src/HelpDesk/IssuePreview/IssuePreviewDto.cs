/*
 * Preview record pairing an issue ID and a person with the time of their last preview.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePreview;

public class IssuePreviewDto : BaseDto
{
    public Guid Id { get; set; }
    
    public Guid IssueId { get; set; }
    
    public PersonDto Person { get; set; }
    
    public DateTime LastPreview { get; set; }
}

/*
 * Matrix entry linking an impact and urgency pair to a priority, plus a smaller shape with only ID
 * and priority that the update command takes as its element list.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix;

public class IssuePriorityMatrixDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid? IssueImpactId { get; set; }
    public Guid? IssueUrgencyId { get; set; }
    public Guid? IssuePriorityId { get; set; }
}

public class IssuePriorityMatrixToUpdateDto
{
    public Guid Id { get; set; }
    public Guid? IssuePriorityId { get; set; }
}

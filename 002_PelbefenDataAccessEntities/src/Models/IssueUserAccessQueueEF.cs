/*
 * Queue entry for an issue and a person, with a Status from IssueAccessQueueStatus and a required
 * CreatedDate. ExecutedDate stays null until set. Unlike IssueUserAccessEF, both keys are
 * nullable.
 */
using System;
using Pelbefen.Shared;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models;

public class IssueUserAccessQueueEF : HorizonEntityBase
{
    public Guid? IssueId { get; set; }
    public IssueEF Issue { get; set; }
    
    public Guid? UserId { get; set; }
    public PersonEF User { get; set; }

    public IssueAccessQueueStatus Status { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime? ExecutedDate { get; set; }
    
    public IssueUserAccessQueueEF()
    {
    }
}

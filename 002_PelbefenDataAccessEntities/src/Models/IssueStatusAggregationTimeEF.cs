/*
 * Holds a count of seconds for one issue in one issue status, with the time it was last
 * aggregated. Both keys are required.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public partial class IssueStatusAggregationTimeEF : HorizonEntityBase
{
    public IssueStatusAggregationTimeEF()
    {
    }
    
    public Guid IssueId { get; set; }
    public IssueEF Issue { get; set; }

    public Guid IssueStatusId { get; set; }
    public IssueStatusEF IssueStatus { get; set; }
    
    public int TimeInSeconds { get; set; }
    
    public DateTime? LastAggregationTime { get; set; }
}

/*
 * Records one planned run of a rule: when it was queued, when it should execute, an integer status
 * and any error text.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class ScheduledRuleQueue : BaseModel
	{
        public Guid RuleId { get; set; }        
        public DateTime CreateDate { get; set; }        
        public DateTime ScheduledExecutionDate { get; set; }        
        public int Status { get; set; }        
        public string Error { get; set; }                
        public RuleDefinition Rule { get; set; }
    }
}

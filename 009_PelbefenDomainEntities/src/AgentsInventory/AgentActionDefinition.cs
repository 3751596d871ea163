/*
 * Defines one action by its name, description, integer ActionCode and Parameters string. Creation,
 * update and removal are each recorded as both a name string and a nullable user Guid. Created and
 * updated dates are required, while RemovedDate may be null.
 */
using Pelbefen.Domain.Entities.Common;
using System;
using System.ComponentModel.DataAnnotations.Schema;


namespace Pelbefen.Domain.Entities.AgentsInventory
{

    public class AgentActionDefinition : BaseModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int ActionCode { get; set; }
        public string Parameters { get; set; }
        public string CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public DateTime UpdatedDate { get; set; }
        public string RemovedBy { get; set; }
        public Guid? RemovedByUserId { get; set; }
        public DateTime? RemovedDate { get; set; }
    }
}

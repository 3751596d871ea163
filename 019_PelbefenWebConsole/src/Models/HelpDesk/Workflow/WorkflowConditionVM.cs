/*
 * Copies a workflow condition's id and name from its DTO. There is no parameterless constructor,
 * so the model can only be built from a DTO.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowConditionVM
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public WorkflowConditionVM(WorkflowConditionDto condition)
        {
            Id = condition.Id;
            Name = condition.Name;
        }
    }
}

/*
 * Display model of a stage action: its id, name and full name, copied one-to-one from a
 * WorkflowStageActionDto. The parameterless constructor leaves all three unset.
 */
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowStageActionVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }

        public WorkflowStageActionVM()
        {

        }
        public WorkflowStageActionVM(WorkflowStageActionDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
            FullName = dto.FullName;
        }
    }
}

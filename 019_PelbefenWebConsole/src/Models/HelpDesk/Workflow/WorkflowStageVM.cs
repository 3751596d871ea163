/*
 * Display model of one stage in an issue's workflow. The index is taken from the DTO's OrderIndex
 * and the Current flag is set by callers. The constructor starts Elements empty for callers to
 * fill.
 */
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowStageVM
    {
        public Guid? Id { get; set; }
        public int Index { get; set; }
        public string Name { get; set; }
        public bool Current { get; set; }
        public List<WorkflowStageElementVM> Elements { get; set; }

        public WorkflowStageVM(WorkflowStageDto s)
        {
            Id = s.Id;
            Name = s.Name;
            Index = s.OrderIndex;
            Elements = new();
        }
    }
}

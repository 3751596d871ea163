/*
 * Edit form model for a workflow definition, rendered in one fixed modal view. Validation requires
 * a Name of at most 255 characters and limits Description to 1024. The DTO constructor copies the
 * scalar fields and unpacks the workflow's JSON parameters string into a WorkflowParametersVM.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowVM : ModalContentVM, IPelbefenCloneable
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string Name { get; set; }

        [Display(Name = "Active")]
        public bool IsActive { get; set; }

        [Display(Name = "Description")]
        [MaxLength(1024, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string Description { get; set; }

        [Display(Name = "Ticket service by workflow stage actions")]
        public bool IsIssueServiceByWorkflowStageActions { get; set; }

        public string Layout { get; set; }

        /// <summary>
        /// Starts as an empty parameters model, so a freshly created form never has a null
        /// Parameters.
        /// </summary>
        public WorkflowParametersVM Parameters { get; set; } = new();

        public WorkflowVM() : base("Workflows/EditableWorkflowDefinitionView") { }

        public WorkflowVM(WorkflowDto workflow) : base("Workflows/EditableWorkflowDefinitionView")
        {
            // A null parameters string is passed as "". When deserialization yields null, a
            // default WorkflowParameters is used instead.
            var parameters = JsonConvert.DeserializeObject<WorkflowParameters>(workflow.Parameters ?? "") ?? new WorkflowParameters();

            Id = workflow.Id;
            Layout = workflow.Layout;
            Name = workflow.Name;
            IsActive = workflow.IsActive;
            Description = workflow.Description;
            IsIssueServiceByWorkflowStageActions = workflow.IsIssueServiceByWorkflowStageActions;
            Parameters = new WorkflowParametersVM(parameters);
        }
    }
}

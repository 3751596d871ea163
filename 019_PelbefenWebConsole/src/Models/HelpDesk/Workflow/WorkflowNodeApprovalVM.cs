/*
 * Models an approval node in the workflow editor. AssignFrom loads the node from a DTO whose
 * approval parameters are stored as JSON and deserialized into flags, form ids, rule action lists
 * and person parameters. GetCreateCommand and GetUpdateCommand send those same settings back as
 * approval-specific commands. The base class supplies name, description, position and
 * translation-id handling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Shared.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowNodeApprovalVM : WorkflowNodeVM
    {
        
        [Display(Name = "Add approvals by configuration items")]
        public bool AddApprovalsByConfigurationItems { get; set; }
        [Display(Name = "Group approval or rejection for all CIs")]
        public bool GroupApprovalOrRejectionForAllCIs { get; set; }
        [Display(Name ="Require only one approval or rejection")]
        public bool RequireOnlyOneApprovalOrRejection { get; set; }
        [Display(Name = "Require only one person approval or rejection in workflow")]
        public bool RequireOnlyOnePersonApprovalOrRejectionInWorkflow { get; set; }
        [Display(Name = "Do not approve previously rejected configuration items")]
        public bool SkipPreviouslyRejectedCIs { get; set; }

        [Display(Name = "Acceptance form")]
        public Guid? AcceptanceFormId { get; set; }

        [Display(Name = "Rejection form")]
        public Guid? RejectionFormId { get; set; }

        /// <summary>
        /// Null is allowed for either action list, and the diagram summary counts a null list as
        /// zero actions.
        /// </summary>
        [Display(Name = "Acceptance actions")]
        public List<Guid> AcceptanceRuleActionIds { get; set; }

        [Display(Name = "Rejection actions")]
        public List<Guid> RejectionRuleActionIds { get; set; }

        public Guid ApprovalId { get; set; }

        public WorkflowNodePersonParametersVM PersonParameters { get; set; }

        /// <summary>
        /// PersonParameters starts as an empty object, so a new node's form and GetDto have
        /// something to read before AssignFrom replaces it.
        /// </summary>
        public WorkflowNodeApprovalVM() : base()
        {
            PersonParameters = new WorkflowNodePersonParametersVM();
        }

        /// <summary>
        /// The base fields are assigned first. dto.Approval is read without a null check, so only
        /// DTOs of approval nodes may be passed here, and their Parameters must hold
        /// WorkflowApprovalParameters JSON.
        /// </summary>
        protected override void AssignFrom(WorkflowNodeDto dto, List<LanguageCode> avalaibleLanguages)
        {
            base.AssignFrom(dto, avalaibleLanguages);

            // A missing ApprovalId becomes Guid.Empty.
            ApprovalId = dto.ApprovalId.GetValueOrDefault();

            var parameters = JsonConvert.DeserializeObject<WorkflowApprovalParameters>(dto.Approval.Parameters);

            // The person parameters are built from the same deserialized object. The two rule
            // action lists are assigned by reference, so this model shares them with that object.
            PersonParameters = new WorkflowNodePersonParametersVM(parameters);
            AddApprovalsByConfigurationItems = parameters.AddApprovalsByConfigurationItems;
            GroupApprovalOrRejectionForAllCIs = parameters.GroupApprovalOrRejectionForAllCIs;
            RequireOnlyOneApprovalOrRejection = parameters.RequireOnlyOneApprovalOrRejection;
            RequireOnlyOnePersonApprovalOrRejectionInWorkflow = parameters.RequireOnlyOnePersonApprovalOrRejectionInWorkflow;
            SkipPreviouslyRejectedCIs = parameters.SkipPreviouslyRejectedCIs;
            AcceptanceFormId = parameters.AcceptanceFormId;
            RejectionFormId = parameters.RejectionFormId;
            AcceptanceRuleActionIds = parameters.AcceptanceRuleActionIds;
            RejectionRuleActionIds = parameters.RejectionRuleActionIds;
        }

        public override CreateWorkflowNodeCommand GetCreateCommand()
        {
            // RunOnTrue picks the parent branch the new node runs on. True runs only on true,
            // false runs only on false, and null runs on both; for example, null gives RunOnTrue =
            // true and RunOnFalse = true. The command then passes through
            // AssignCreateTranslationIds before it is returned.
            return this.AssignCreateTranslationIds<CreateWorkflowNodeApprovalCommand>(new CreateWorkflowNodeApprovalCommand()
            {
                Name = GetNameDto(),
                Description = GetDescriptionDto(),
                RunOnTrue = RunOnTrue == true || RunOnTrue == null,
                RunOnFalse = RunOnTrue == false || RunOnTrue == null,
                WorkflowId = WorkflowId,
                ParentNodeId = ParentNodeId,
                PersonParameters = this.PersonParameters.GetDto(),
                AddApprovalsByConfigurationItems = AddApprovalsByConfigurationItems,
                GroupApprovalOrRejectionForAllCIs = GroupApprovalOrRejectionForAllCIs,
                RequireOnlyOneApprovalOrRejection = RequireOnlyOneApprovalOrRejection,
                RequireOnlyOnePersonApprovalOrRejectionInWorkflow = RequireOnlyOnePersonApprovalOrRejectionInWorkflow,
                SkipPreviouslyRejectedCIs = SkipPreviouslyRejectedCIs,
                AcceptanceFormId = AcceptanceFormId,
                RejectionFormId = RejectionFormId,
                AcceptanceRuleActionIds = AcceptanceRuleActionIds,
                RejectionRuleActionIds = RejectionRuleActionIds,
                X = X,
                Y = Y,
            });
        }

        /// <summary>
        /// Unlike the create command, the update command leaves out WorkflowId, ParentNodeId, the
        /// branch flags and X and Y. It carries only the id, the texts and the approval settings.
        /// </summary>
        public override UpdateWorkflowNodeCommand GetUpdateCommand()
        {
            return this.AssignUpdateTranslationIds<UpdateWorkflowNodeApprovalCommand>(new UpdateWorkflowNodeApprovalCommand()
            {
                Id = Id,
                Name = GetNameDto(),
                Description = GetDescriptionDto(),
                PersonParameters = this.PersonParameters.GetDto(),
                AddApprovalsByConfigurationItems = AddApprovalsByConfigurationItems,
                GroupApprovalOrRejectionForAllCIs = GroupApprovalOrRejectionForAllCIs,
                RequireOnlyOneApprovalOrRejection = RequireOnlyOneApprovalOrRejection,
                RequireOnlyOnePersonApprovalOrRejectionInWorkflow = RequireOnlyOnePersonApprovalOrRejectionInWorkflow,
                SkipPreviouslyRejectedCIs = SkipPreviouslyRejectedCIs,
                AcceptanceFormId = AcceptanceFormId,
                RejectionFormId = RejectionFormId,
                AcceptanceRuleActionIds = AcceptanceRuleActionIds,
                RejectionRuleActionIds = RejectionRuleActionIds,
            });
        }
    }
}

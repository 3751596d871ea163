/*
 * Models a titled widget that can be switched on or off and lists the grouped actions available at
 * one stage of a workflow, identified by workflow and stage id. Actions starts empty, so a stage
 * with no actions shows an empty list.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class IssueWorkflowStageActionsVM: ITitled, IWidgetIsActive
    {
        public string Title { get; set; }
        public Guid? WorkflowId { get; set; }
        public Guid? WorkflowStageId { get; set; }
        public string WorkflowStageName { get; set; }
        public bool IsActive { get; set; }
        public List<WorkflowStageActionGroupVM> Actions { get; set; }

        public IssueWorkflowStageActionsVM()
        {
            Actions = new List<WorkflowStageActionGroupVM>();
        }
    }
}

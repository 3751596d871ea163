using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Shared.HelpDesk;
using Pelbefen.Shared.HelpDesk.Issue;
using Pelbefen.Web.Console.Garvifen.Admin.Person;
using Pelbefen.Web.Console.Garvifen.HelpDesk.Issue;
using Pelbefen.Web.Console.Garvifen.Procurement.Assets;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    /// <summary>
    /// Titled, activatable widget holding the action groups of one workflow stage; Actions starts
    /// empty.
    /// </summary>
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

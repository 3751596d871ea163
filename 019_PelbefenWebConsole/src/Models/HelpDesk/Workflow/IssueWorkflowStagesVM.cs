/*
 * Bundles a workflow-stages widget's display parameters with its stages and approvals. The
 * constructor requires the parameters and starts Stages empty, but Approvals stays null until a
 * caller assigns it.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class IssueWorkflowStagesVM : ITitled
    {
        public WidgetIssueWorkflowStagesViewParametersVM Parameters { get; set; }
        public List<WorkflowStageVM> Stages { get; set; }
        public List<IssueApprovalVM> Approvals { get; set; }

        public IssueWorkflowStagesVM(WidgetIssueWorkflowStagesViewParametersVM p)
        {
            Parameters = p;
            Stages = new List<WorkflowStageVM>();
        }
        public string Title { get; set; }
    }


}

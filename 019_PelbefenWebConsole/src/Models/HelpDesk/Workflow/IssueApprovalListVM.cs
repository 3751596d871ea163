/*
 * Holds the issue approvals shown in a titled widget that can be switched on or off. Approvals
 * starts as an empty list, so a widget with no approvals can still be enumerated.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class IssueApprovalListVM: ITitled, IWidgetIsActive
    {
        public List<IssueApprovalVM> Approvals { get; set; }

        public IssueApprovalListVM()
        {
            Approvals = new List<IssueApprovalVM>();
        }

        public string Title { get; set; }
        public bool IsActive { get; set; }
    }
}

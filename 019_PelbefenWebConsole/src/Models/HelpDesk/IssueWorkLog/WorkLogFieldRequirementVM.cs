/*
 * Modal model for work-log fields that must be filled in. The work-log type is the only such field
 * here, so AnyRequired always equals RequiredWorkLogType.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueWorkLog;

    public class WorkLogFieldRequirementVM: ModalContentVM
    {
        public WorkLogFieldRequirementVM():base("IssueWorkLogs/WorkLogFieldRequirementView")
        {
        }
        public bool RequiredWorkLogType { get; set; }
        public bool AnyRequired => RequiredWorkLogType;
    
        [Display(Name = "Work log type")]
        public Guid? WorkLogTypeId { get; set; }
    }

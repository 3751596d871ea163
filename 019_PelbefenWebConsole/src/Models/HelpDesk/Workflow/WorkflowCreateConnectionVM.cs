/*
 * Backs the modal form that links two workflow nodes, passing
 * Workflows/EditableConnectionDefinition to the base. The form holds the id and name of each end
 * and the settings for which result the connection runs on.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Controllers;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowCreateConnectionVM:ModalContentVM
    {
        public WorkflowCreateConnectionVM() : base("Workflows/EditableConnectionDefinition")
        {

        }
        [Display(Name="From")]
        public Guid? FromId { get; set; }
        public string FromName { get; set; }

        [Display(Name = "To")]
        public Guid? ToId { get; set; }
        public string ToName { get; set; }

        /// <summary>
        /// RunOnSwitch and RunOnCheck show the same label, so the form cannot tell them apart by
        /// label alone.
        /// </summary>
        [Display(Name = "Run on result")]
        public bool RunOnSwitch { get; set; }
        [Display(Name = "Run on result")]
        public bool RunOnCheck { get; set; }

        [Display(Name = "True")]
        public bool? RunOnTrue { get; set; }
    }
}

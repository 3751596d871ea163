/*
 * Extends a diagram connection with an optional order index and two branch flags, OnTrue and
 * OnFalse, which both start false. The parameterless constructor serves binding, and the other
 * passes the two ends and a name to the base.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Workflow
{
    public class WorkflowDiagramConnectionVM : DiagramConnectionVM
    {
        public WorkflowDiagramConnectionVM() { }
        public WorkflowDiagramConnectionVM(Guid fromId, Guid toId, string name) : base(fromId, toId, name)
        {
        }

        public int? OrderIndex { get; set; }
        public bool OnTrue { get; set; } = false;
        public bool OnFalse { get; set; } = false;
    }
}

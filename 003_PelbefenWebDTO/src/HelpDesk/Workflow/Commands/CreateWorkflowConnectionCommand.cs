/*
 * Command that connects a FromId node to a ToId node, with RunOnTrue and RunOnFalse flags.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public class CreateWorkflowConnectionCommand : CreateCommand
{
    /// <summary>
    /// Nullable with Required, so an omitted id fails DataAnnotations validation; a plain Guid
    /// would default to Guid.Empty and pass.
    /// </summary>
    [Required]
    public Guid? FromId { get; set; }
    [Required]
    public Guid? ToId { get; set; }
    public bool RunOnTrue { get; set; }
    public bool RunOnFalse { get; set; }
}

/*
 * Workflow form link: its Id, a form definition id and Parameters as a raw string.
 */
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow;

public class WorkflowFormDto : Common.BaseDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// <seealso cref="Pelbefen.Model.Core.Forms.FormDefinition.Id"/>
    /// </summary>
    public Guid FormDefinitionId { get; set; }

    public string Parameters { get; set; }
}

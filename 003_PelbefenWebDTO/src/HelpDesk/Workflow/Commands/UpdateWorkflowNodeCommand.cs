/*
 * Abstract base for node updates that carries the translated name and description with their ids
 * and old strings; the Approval, Condition, Form, RuleAction, StageAction and Stage node updates
 * derive from it.
 */
using System;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;


namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public abstract class UpdateWorkflowNodeCommand : UpdateCommand
{
    public TranslationDto Name { get; set; } // Displayed value

    public Guid? NameId { get; set; }

    public string NameOld { get; set; }

    public TranslationDto Description { get; set; } // Displayed value
    public Guid? DescriptionId { get; set; }

    public string DescriptionOld { get; set; }
}

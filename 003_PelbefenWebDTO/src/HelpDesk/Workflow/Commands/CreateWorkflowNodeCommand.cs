/*
 * Abstract base shared by the node-creation commands, so only a concrete node kind such as
 * approval or condition can be created.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

public abstract class CreateWorkflowNodeCommand : CreateCommand
{
    /// <summary>
    /// Not nullable and not Required, so an omitted value stays Guid.Empty instead of failing
    /// validation.
    /// </summary>
    public Guid WorkflowId { get; set; }
    /// <summary>
    /// Name and description each come in three forms: a TranslationDto, a translation id and an Old
    /// plain string.
    /// </summary>
    public TranslationDto Name { get; set; }
    public Guid? NameId { get; set; }
    public string NameOld { get; set; }
    public TranslationDto Description { get; set; }
    public Guid? DescriptionId { get; set; }
    public string DescriptionOld { get; set; }
    public Guid? ParentNodeId { get; set; }
    public bool RunOnTrue { get; set; }
    public bool RunOnFalse { get; set; }
    /// <summary>
    /// Optional coordinates; null means no position was sent.
    /// </summary>
    public double? X { get; set; }
    public double? Y { get; set; }
}

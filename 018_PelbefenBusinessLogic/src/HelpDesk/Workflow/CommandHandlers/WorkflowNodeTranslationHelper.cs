/*
 * Stores a workflow node's name and description text through TranslationService under fixed keys,
 * then writes the returned translation ids onto the create or update command.
 */
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers;

internal static class WorkflowNodeTranslationHelper
{
    /// <summary>
    /// A null result from AddOrUpdate leaves the matching id null.
    /// </summary>
    public static async Task AssignTranslationIds(TranslationService translationService, CreateWorkflowNodeCommand request)
    {
        var name = await translationService.AddOrUpdate(request.Name, "WorkflowNode_Name");
        var desc = await translationService.AddOrUpdate(request.Description, "WorkflowNode_Description");
        request.NameId = name?.Id;
        request.DescriptionId = desc?.Id;
    }

    /// <summary>
    /// Unlike the create overload, a null result keeps whatever id the request already holds.
    /// </summary>
    public static async Task AssignTranslationIds(TranslationService translationService, UpdateWorkflowNodeCommand request)
    {
        var name = await translationService.AddOrUpdate(request.Name, "WorkflowNode_Name");
        var desc = await translationService.AddOrUpdate(request.Description, "WorkflowNode_Description");
        request.NameId = name?.Id ?? request.NameId;
        request.DescriptionId = desc?.Id ?? request.DescriptionId;
    }
}

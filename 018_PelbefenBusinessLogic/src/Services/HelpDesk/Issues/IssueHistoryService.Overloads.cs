using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Issues;

public partial class IssueHistoryService
{
    /// <summary>
    /// History entry of a value change whose kind follows from the values: only a new value is an
    /// addition, only an old value a removal, both a modification.
    /// </summary>
    public Task<IssueHistory> PrepareIssueHistoryDO(Guid issueId, Guid attributeSystemCode, Guid? oldId, string? oldText, Guid? newId, string? newText)
    {
        var changeType = InferChangeType(oldId, oldText, newId, newText);
        return PrepareIssueHistoryDO(issueId, attributeSystemCode, oldId, oldText, newId, newText, changeType);
    }

    /// <summary>
    /// History entry of a removed relation: the removed value is stored as the old value.
    /// </summary>
    public Task<IssueHistory> PrepareIssueHistoryDO(Guid issueId, Guid attributeSystemCode, Guid? removedId, string? removedText)
    {
        return PrepareIssueHistoryDO(issueId, attributeSystemCode, removedId, removedText, null, null, AttributeChangeType.Delete);
    }

    /// <summary>
    /// History entry of an attribute set at this moment (e.g. the archiving date): the new value is the current time.
    /// </summary>
    public Task<IssueHistory> PrepareIssueHistoryDO(Guid issueId, Guid attributeSystemCode)
    {
        return PrepareIssueHistoryDO(issueId, attributeSystemCode, null, null, null, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), AttributeChangeType.Update);
    }

    /// <summary>
    /// History entry naming the person who now has to invoke a workflow stage action.
    /// </summary>
    public Task<IssueHistory> PrepareIssueHistoryDO(Guid issueId, Guid systemAttributeCode, Guid? newInvokerId, string? newInvokerName, AttributeChangeType changeType)
    {
        return PrepareIssueHistoryDO(issueId, systemAttributeCode, null, null, newInvokerId, newInvokerName, changeType);
    }

    /// <summary>
    /// History entry of an issue created by a rule action and related to this issue.
    /// </summary>
    public Task<IssueHistory> PrepareIssueHistoryDO(Guid issueId, Guid attributeSystemCode, Guid newIssueId, string newIssueNumber, Guid? ruleActionId, Guid? ruleDefinitionId, Guid? workflowNodeId)
    {
        return PrepareIssueHistoryDO(issueId, attributeSystemCode, null, null, newIssueId, newIssueNumber, AttributeChangeType.Create, ruleActionId, ruleDefinitionId, workflowNodeId);
    }

    /// <summary>
    /// History entry of a change of the attribute with this definition id; the kind of change follows from the values.
    /// </summary>
    public IssueHistory PrepareIssueHistoryForAttribute(Guid issueId, Guid attributeId, Guid? oldId, string? oldText, Guid? newId, string? newText)
    {
        var changeType = InferChangeType(oldId, oldText, newId, newText);
        return PrepareIssueHistoryForAttribute(issueId, attributeId, oldId, oldText, newId, newText, changeType);
    }

    private static AttributeChangeType InferChangeType(Guid? oldId, string? oldText, Guid? newId, string? newText)
    {
        var hasOld = oldId.HasValue || !string.IsNullOrEmpty(oldText);
        var hasNew = newId.HasValue || !string.IsNullOrEmpty(newText);
        return hasOld && hasNew ? AttributeChangeType.Update : hasNew ? AttributeChangeType.Create : AttributeChangeType.Delete;
    }
}

/*
 * Builds IssueHistory records that describe changes to an issue's attributes, on two paths.
 * GetIssueHistory turns a batch of AttributeChange items into entries through
 * IssueHistory.FromIssueAttributeChange, then uses the value mapper to swap raw value text for
 * display text. The PrepareIssueHistoryDO overloads form a chain: the base form looks up the
 * attribute by system code and stamps the date and user that match the change type, and each
 * longer form calls a shorter one and adds the rule name or an explicit user.
 * PrepareIssueHistoryForAttribute and its async form take the attribute id directly, so they need
 * no definition lookup. All paths share the injected context and calling-user service.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Issues;

public partial class IssueHistoryService
{
    private readonly DAOContext context;
    private readonly ICallingUserService callingUser;
    /// <summary>
    /// Turns a stored attribute value into display text; a non-null result tells MapAttributeChange
    /// that the stored text was an id.
    /// </summary>
    private readonly IssueAttributeValueMapper valueMapper;

    public IssueHistoryService(
        DAOContext context,
        ICallingUserService callingUser,
        IssueAttributeValueMapper valueMapper = null)
    {
        this.context = context;
        this.callingUser = callingUser;
        // When no mapper is injected, one is built over the same context, so lookups use the same
        // data store as the rest of the service.
        this.valueMapper = valueMapper ?? new IssueAttributeValueMapper(context);
    }

    /// <summary>
    /// Map AttributeChange list to IssueHistory list
    /// </summary>
    public async Task<List<IssueHistory>> GetIssueHistory(Issue issue, List<AttributeChange> attributeChanges, List<AttributeDefinition> avalaibleAttributes)
    {

        var result = new List<IssueHistory>();

        // Select is lazy, so each mapping task starts only when the loop reaches it and is awaited
        // before the next one starts; calls on the shared context therefore never overlap. The
        // calling user's IdentityId.Value is read once per change.
        foreach (var change in attributeChanges.Select(c => MapAttributeChange(issue, c, this.callingUser.IdentityId.Value, avalaibleAttributes)))
        {
            result.Add(await change);
        }

        return result;

    }

    /// <summary>
    /// Map AttributeChange to IssueHistory
    /// </summary>
    private async Task<IssueHistory> MapAttributeChange(Issue issue, AttributeChange change, Guid userId, List<AttributeDefinition> avalaibleAttributes)
    {
        var entry = IssueHistory.FromIssueAttributeChange(issue, change, userId, avalaibleAttributes);

        // First throws if no available definition has the entry's AttributeDefinitionId, so
        // avalaibleAttributes must cover every changed attribute.
        var attribute = avalaibleAttributes.First(a => a.Id == entry.AttributeDefinitionId);
        // Only entries without an old id are resolved; entries that already carry an id keep their
        // text as given.
        if (!entry.OldValueId.HasValue)
        {
            var oldValueText = await valueMapper.GetAttributeValueText(attribute, entry.OldValueText);
            if (oldValueText is not null)
            {
                // A non-null mapper result means the old text held an id: it is parsed into
                // OldValueId (blank text gives null), and the display text replaces it. Non-GUID,
                // non-blank text makes new Guid throw a FormatException here.
                entry.OldValueId = string.IsNullOrWhiteSpace(entry.OldValueText) ? null : new Guid(entry.OldValueText);
                entry.OldValueText = oldValueText;
            }
        }
        // The new value goes through the same resolution as the old value, independently, so one
        // side can be resolved while the other keeps its raw text.
        if (!entry.NewValueId.HasValue)
        {
            var newValueText = await valueMapper.GetAttributeValueText(attribute, entry.NewValueText);
            if (newValueText is not null)
            {
                entry.NewValueId = string.IsNullOrWhiteSpace(entry.NewValueText) ? null : new Guid(entry.NewValueText);
                entry.NewValueText = newValueText;
            }
        }


        return entry;
    }

    /// <summary>
    /// Prepare an IssueHistory instance
    /// </summary>
    public async Task<IssueHistory> PrepareIssueHistoryDO(Guid issueId,
                                                        Guid attributeSystemCode,
                                                        Guid? oldId,
                                                        string? oldText,
                                                        Guid? newId,
                                                        string? newText,
                                                        AttributeChangeType changeType)
    {
        Guid? userId = null;
        // Any failure to read the calling user's id, such as an absent value, is caught and leaves
        // userId null, so history can still be built without a caller identity.
        try
        {
            userId = callingUser.IdentityId!.Value;
        }
        catch (Exception)
        {
            userId = null;
        }
        AttributeDefinition attribute = null;
        // The result is dereferenced below for attribute.Id, so the system code must match a
        // stored definition.
        attribute = await context.AttributeDefinitionDAORepository.GetBySystemCode(attributeSystemCode);

        // Only the date and user fields for the given change type are filled. For Update,
        // ModifiedAt is DateTime.Now (local time) and ModifiedById is the caller. CreatedDate and
        // RemovedDate keep default(DateTime), and CreatedById and RemovedById stay null.
        return new IssueHistory
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            IssueId = issueId,
            AttributeDefinitionId = attribute.Id,
            OldValueText = oldText,
            OldValueId = oldId,
            NewValueText = newText,
            NewValueId = newId,
            CreatedDate = changeType == AttributeChangeType.Create ? DateTime.Now : default(DateTime),
            RemovedDate = changeType == AttributeChangeType.Delete ? DateTime.Now : default(DateTime),
            ModifiedAt = changeType == AttributeChangeType.Update ? DateTime.Now : default(DateTime),
            CreatedById = changeType == AttributeChangeType.Create ? userId : null,
            RemovedById = changeType == AttributeChangeType.Delete ? userId : null,
            ModifiedById = changeType == AttributeChangeType.Update ? userId : null
        };
    }

    /// <summary>
    /// Extends the base entry with the rule id and, when a rule is given, the name looked up from
    /// the rule repository.
    /// </summary>
    public async Task<IssueHistory> PrepareIssueHistoryDO(Guid issueId,
                                                        Guid attributeSystemCode,
                                                        Guid? oldId,
                                                        string? oldText,
                                                        Guid? newId,
                                                        string? newText,
                                                        AttributeChangeType changeType,
                                                        Guid? actionId,
                                                        Guid? ruleId,
                                                        Guid? workflowNodeId)
    {

        var issueHistory = await PrepareIssueHistoryDO(issueId, attributeSystemCode, oldId, oldText, newId, newText,  changeType);

        // Without a rule the name is an empty string, not null; the ForAttributeAsync path leaves
        // it null instead.
        var name = "";
        if(ruleId.HasValue)
        {
            name = await context.RuleDefinitionRepository.GetRuleName(ruleId.Value);
        }
        issueHistory.RuleDefinitionId = ruleId;
        issueHistory.RuleDefinitionName = name;
       
        return issueHistory;
    }

    /// <summary>
    /// Lets a caller record a specific user instead of the calling user.
    /// </summary>
    public async Task<IssueHistory> PrepareIssueHistoryDO(Guid issueId,
                                                        Guid attributeSystemCode,
                                                        Guid? oldId,
                                                        string? oldText,
                                                        Guid? newId,
                                                        string? newText,
                                                        AttributeChangeType changeType,
                                                        Guid? actionId,
                                                        Guid? ruleId,
                                                        Guid? workflowNodeId,
                                                        Guid? userIdentityId)
    {

        var issueHistory = await PrepareIssueHistoryDO(issueId, attributeSystemCode, oldId, oldText, newId, newText, changeType, actionId, ruleId, workflowNodeId);
       
        // The override applies only when a user id is supplied; otherwise the ids derived from the
        // calling user stay in place.
        if (userIdentityId.HasValue)
        {
            // The user fields are recomputed from the change type, so only the one slot matching
            // Create, Delete or Update receives the supplied id.
            issueHistory.CreatedById = changeType == AttributeChangeType.Create ? userIdentityId : null;
            issueHistory.RemovedById = changeType == AttributeChangeType.Delete ? userIdentityId : null;
            issueHistory.ModifiedById = changeType == AttributeChangeType.Update ? userIdentityId : null;
        }

        return issueHistory;
    }

    public async Task<IssueHistory> PrepareIssueHistoryDO(Guid issueId,
                                                        AttributeChange change,
                                                        Guid? actionId,
                                                        Guid? ruleId,
                                                        Guid? workflowNodeId)
    {
        // Unpacks an AttributeChange into the longer overload, with PreviousValue fields as the
        // old side and Value fields as the new side. A missing system code is passed on as the
        // default Guid.
        return await PrepareIssueHistoryDO(issueId, change.SystemAttributeCode.GetValueOrDefault(), change.PreviousValueId, change.PreviousValueText, change.ValueId, change.ValueText, change.ChangeType, actionId, ruleId, workflowNodeId);
    }

    /// <summary>
    /// Prepare an IssueHistory instance
    /// </summary>
    public IssueHistory PrepareIssueHistoryForAttribute(Guid issueId,
                                                        Guid attributeId,
                                                        Guid? oldId,
                                                        string oldText,
                                                        Guid? newId,
                                                        string newText,
                                                        AttributeChangeType changeType)
    {
        Guid? userId = null;
        try
        {
            userId = callingUser.IdentityId!.Value;
        }
        catch (Exception)
        {
            userId = null;
        }
        return new IssueHistory
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            IssueId = issueId,
            AttributeDefinitionId = attributeId,
            OldValueText = oldText,
            OldValueId = oldId,
            NewValueText = newText,
            NewValueId = newId,
            CreatedDate = changeType == AttributeChangeType.Create ? DateTime.Now : default(DateTime),
            RemovedDate = changeType == AttributeChangeType.Delete ? DateTime.Now : default(DateTime),
            ModifiedAt = changeType == AttributeChangeType.Update ? DateTime.Now : default(DateTime),
            CreatedById = changeType == AttributeChangeType.Create ? userId : null,
            RemovedById = changeType == AttributeChangeType.Delete ? userId : null,
            ModifiedById = changeType == AttributeChangeType.Update ? userId : null
        };
    }

    /// <summary>
    /// Adds rule information to PrepareIssueHistoryForAttribute's result.
    /// </summary>
    public async Task<IssueHistory> PrepareIssueHistoryForAttributeAsync(Guid issueId,
                                                     Guid attributeId,
                                                     Guid? oldId,
                                                     string oldText,
                                                     Guid? newId,
                                                     string newText,
                                                     AttributeChangeType changeType,
                                                     Guid? ruleId)
    {
        var history = PrepareIssueHistoryForAttribute(issueId, attributeId, oldId, oldText, newId, newText, changeType);

        string ruleDefinitionName = null;
        // Failures of the rule-name lookup are swallowed, leaving the name null, so a missing or
        // unreadable rule never blocks history creation.
        try
        {
            if (ruleId.HasValue)
            {
                ruleDefinitionName = await context.RuleDefinitionRepository.GetRuleName(ruleId.Value);
            }
        }
        catch (Exception)
        {
            // ignored
        }
        // The rule id is stored even when its name could not be resolved.
        history.RuleDefinitionId = ruleId;
        history.RuleDefinitionName = ruleDefinitionName;
        return history;
    }
}

/*
 * Turns a stored rule condition into an evaluable ISubjectCondition for the entities a rule is
 * being checked against. The public Create overloads copy the operands, operator and condition
 * type from each kind of condition record into one ConditionParams. They then hand it to the
 * private Create. That method takes the first subject of each entity type from the list and
 * compares the integer condition type against RuleConditionType members to choose a concrete
 * condition class. After the subject blocks it checks the condition type and substrings of
 * LeftOperandValue for conditions about the calling user. The last matching assignment wins, and
 * null comes back when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Rules;

/// <summary>
/// Holds no state of its own, so one instance can serve any number of Create calls; the data
/// context and calling-user service are passed in per call and forwarded to the conditions that
/// need them.
/// </summary>
public class SubjectConditionFactory
{
    /// <summary>
    /// Maps an SLA condition onto the shared parameter shape, copying both operands, the attribute
    /// id, the operator and the condition type; the property name LeftOperandAttriuteId is the one
    /// ConditionParams declares.
    /// </summary>
    public ISubjectCondition Create(List<BaseModel> subjects, SLACondition c, DAOContext context, ICallingUserService userService)
    {
        return Create(subjects, new ConditionParams
        {
            LeftOperandValue = c.LeftOperandValue,
            RightOperandValue = c.RightOperandValue,
            LeftOperandAttriuteId = c.LeftOperandAttributeId,
            Operator = c.Operator,
            ConditionType = c.ConditionType
        }, context, userService);
    }

    /// <summary>
    /// Same mapping as the SLA overload for a form attribute condition; the order of the
    /// initializer assignments has no effect, since each sets a different property.
    /// </summary>
    public ISubjectCondition Create(List<BaseModel> subjects, FormAttributeCondition c, DAOContext context, ICallingUserService userService)
    {
        return Create(subjects, new ConditionParams
        {
            LeftOperandValue = c.LeftOperandValue,
            LeftOperandAttriuteId = c.LeftOperandAttributeId,
            RightOperandValue = c.RightOperandValue,
            Operator = c.Operator,
            ConditionType = c.ConditionType
        }, context, userService);
    }

    /// <summary>
    /// Same five-field mapping for a rule condition definition, so a rule and an SLA with identical
    /// values produce identical ConditionParams and therefore the same condition class.
    /// </summary>
    public ISubjectCondition Create(List<BaseModel> subjects, RuleConditionDefinition c, DAOContext context, ICallingUserService userService)
    {
        return Create(subjects, new ConditionParams
        {
            LeftOperandValue = c.LeftOperandValue,
            LeftOperandAttriuteId = c.LeftOperandAttributeId,
            RightOperandValue = c.RightOperandValue,
            Operator = c.Operator,
            ConditionType = c.ConditionType
        }, context, userService);
    }

    /// <summary>
    /// Same five-field mapping for a workflow condition; the subjects list is passed through
    /// unchanged, including null.
    /// </summary>
    public ISubjectCondition Create(List<BaseModel> subjects, WorkflowCondition c, DAOContext context, ICallingUserService userService)
    {
        return Create(subjects, new ConditionParams
        {
            LeftOperandValue = c.LeftOperandValue,
            LeftOperandAttriuteId = c.LeftOperandAttributeId,
            RightOperandValue = c.RightOperandValue,
            Operator = c.Operator,
            ConditionType = c.ConditionType
        }, context, userService);
    }
    
    /// <summary>
    /// Copies everything except the left operand attribute id, so conditions built from a comment
    /// template see that property at its default in ConditionParams.
    /// </summary>
    public ISubjectCondition Create(List<BaseModel> subjects, IssueCommentTemplateCondition c, DAOContext context, ICallingUserService userService)
    {
        return Create(subjects, new ConditionParams
        {
            LeftOperandValue = c.LeftOperandValue,
            RightOperandValue = c.RightOperandValue,
            Operator = c.Operator,
            ConditionType = c.ConditionType
        }, context, userService);
    }
    
    /// <summary>
    /// Passes null subjects and sets neither ConditionType nor the attribute id, so none of the
    /// subject blocks can run and only the trailing checks on condition type and LeftOperandValue
    /// can yield a condition.
    /// </summary>
    public ISubjectCondition Create(UserConditionDefinition c, DAOContext context, ICallingUserService userService)
    {
        return Create(null, new ConditionParams
        {
            LeftOperandValue = c.LeftOperandValue,
            RightOperandValue = c.RightOperandValue,
            Operator = c.Operator,
        }, context, userService);
    }

    /// <summary>
    /// Dispatches on the subject types present and on the condition type; blocks run in a fixed
    /// order (issue, issue relation, CI relation, document, asset, person, organization, agent,
    /// configuration item, CI relation again, knowledge base post, then calling user), and each may
    /// overwrite the result of an earlier one.
    /// </summary>
    private ISubjectCondition Create(List<BaseModel> subjects, ConditionParams conditionParams, DAOContext context, ICallingUserService userService)
    {
        // Remains null unless some branch below matches; because no block returns early, the
        // assignment made last in this method's order is the one returned.
        ISubjectCondition? subCondtion = null;
        
        // A null list is replaced by an empty one so the OfType calls below can run; with an empty
        // list every subject block is skipped.
        if (subjects == null)
            subjects = new List<BaseModel>();

        // OfType also matches subclasses of Issue, and FirstOrDefault keeps only the first match,
        // so with two issues in the list the condition is built for the first one only.
        var issue = subjects.OfType<Issue>().FirstOrDefault();
        if (issue != null)
        {
            // ConditionType holds the integer value of a RuleConditionType member, which is why
            // every comparison casts the enum member to int.
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory)
            {
                subCondtion = new IssueCategoryCondition(issue,
                    new IssueCategoryConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomBitAttribute)
            {
                // The generic BooleanCondition is given the issue here; the issue relation, CI
                // relation and document blocks below pass their own subject to the same class for
                // this same condition type.
                subCondtion = new BooleanCondition(issue, new BooleanConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomDictionaryAttribute)
            {
                // Issue-specific dictionary handling; the relation, CI relation, document and
                // organization blocks use the generic DictionaryCondition for the same condition
                // type instead.
                subCondtion = new IssueDictionaryCondition(issue, new IssueDictionaryConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRelationCustomDictionaryAttribute)
            {
                // Dictionary attributes on the issue's relations go through their own condition
                // and params type, separate from the issue's own dictionary attributes above.
                subCondtion = new IssueRelationDictionaryCondition(issue,
                    new IssueRelationDictionaryConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatus)
            {
                subCondtion = new IssueStatusCondition(issue, new IssueStatusConditionParams(conditionParams),
                    context);
            }
            else if(conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatusOfRelatedIssues)
            {
                // Statuses of related issues are checked with the current issue as the starting
                // point, which is the only subject passed in.
                subCondtion = new IssueStatusOfRelatedIssuesCondition(issue,
                    new IssueStatusOfRelatedIssuesConditionParams(conditionParams), context);
            }
            else if(conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueStatusLastChangeDateDifference)
            {
                // Uses DateDifferenceConditionParams, the params type shared by every
                // date-difference branch in this method, while the condition class itself is
                // specific to the last status change.
                subCondtion = new IssueStatusLastChangedDateDifferenceCondition(issue,
                    new DateDifferenceConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueImpact)
            {
                subCondtion = new IssueImpactCondition(issue, new IssueImpactConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssuePriority)
            {
                subCondtion = new IssuePriorityCondition(issue, new IssuePriorityConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueUrgency)
            {
                subCondtion = new IssueUrgencyCondition(issue, new IssueUrgencyConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSubject)
            {
                subCondtion = new IssueSubjectCondition(issue, new IssueSubjectConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueDescription)
            {
                subCondtion = new IssueDescriptionCondition(issue,
                    new IssueDescriptionConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthor)
            {
                subCondtion = new IssueAuthorCondition(issue, new IssueAuthorConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthorManager)
            {
                // Manager of the issue author is resolved inside the condition through the
                // context; only the issue and the parsed params are supplied here.
                subCondtion = new IssueAuthorManagerCondition((Issue)issue,
                    new IssueAuthorManagerConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthorCostCenter)
            {
                // Cost center of the author, as distinct from the issue's own cost center handled
                // by IssueCostCenterCondition further down.
                subCondtion = new IssueAuthorCostCenterCondition((Issue)issue,
                    new IssueAuthorCostCenterConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporter)
            {
                subCondtion = new IssueReporterCondition(issue, new IssueReporterConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssignee)
            {
                // Matches on assignee persons; group assignment is a separate condition type
                // handled by IssueAssigneeGroupCondition.
                subCondtion = new IssueAssigneePersonsCondition(issue,
                    new IssueAssigneePersonsConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueObserver)
            {
                subCondtion = new IssueObserverCondition(issue, new IssueObserverConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSLARemainingTime)
            {
                // Remaining SLA time as an absolute amount; the next branch handles the same
                // measure as a percentage with its own params type.
                subCondtion = new SLARemainingTimeCondition(issue,
                    new SLARemainingTimeConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSLARemainingTimePercentage)
            {
                subCondtion = new SLARemainingTimePercentageCondition(issue,
                    new SLARemainingTimePercentageConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueServiceCompany)
            {
                subCondtion = new IssueServiceCompanyCondition(issue,
                    new IssueServiceCompanyConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganization)
            {
                subCondtion = new IssueReporterOrganizationCondition(issue,
                    new IssueReporterOrganizationConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganizationBitAttribute)
            {
                // Bit attributes of the reporter's organization reuse the generic
                // BooleanConditionParams rather than a reporter-specific params type.
                subCondtion = new IssueReporterOrganizationBitCondition(issue,
                    new BooleanConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganizationNumericAttribute)
            {
                // Numeric attributes of the reporter's organization reuse NumericConditionParams,
                // the same params type as the issue's own numeric attributes.
                subCondtion = new IssueReporterOrganizationNumericCondition(issue,
                    new NumericConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterOrganizationDictionaryAttribute)
            {
                // Dictionary attributes of the reporter's organization reuse
                // DictionaryConditionParams, shared with the generic dictionary branches for other
                // subjects.
                subCondtion = new IssueReporterOrganizationDictionaryCondition(issue,
                    new DictionaryConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueType)
            {
                subCondtion = new IssueTypeCondition(issue, new IssueTypeConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCommunicationChannel)
            {
                subCondtion = new CommunicationChannelCondition(issue,
                    new CommunicationChannelConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueMailBoxConfiguration)
            {
                subCondtion = new IssueMailBoxConfigurationCondition(issue,
                    new IssueMailBoxConfigurationConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastComment)
            {
                // Last comment as a whole; the following branch reads only its content and has its
                // own params type.
                subCondtion = new IssueLastCommentCondition((Issue)issue,
                    new IssueLastCommentConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentContent)
            {
                subCondtion = new IssueLastCommentContentCondition((Issue)issue,
                    new IssueLastCommentContentConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueDateDifference)
            {
                // The system attributes are loaded whatever kind each is stored under (the created
                // date under HelpDesk/Default, the cancelled date under CMDB/AssetCI), so the
                // condition reads their system codes. .Result blocks the calling thread until the
                // repository call completes.
                var attributes = context.AttributeDefinitionDAORepository
                    .GetAllSystemAttributes().Result.Data;
                // The system attribute definitions loaded just above are handed to the condition
                // alongside the issue and the context.
                subCondtion = new IssueDateDifferenceCondition(issue, attributes,
                    new DateDifferenceConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCreatedDate)
            {
                subCondtion = new IssueCreatedDateCondition(issue, new IssueCreatedDateConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCreatedWeekDay)
            {
                subCondtion = new IssueCreatedWeekDayCondition(issue, new IssueCreatedWeekDayConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssigneeGroup)
            {
                // The third argument is always a new empty Guid list here, so this factory never
                // seeds the condition with group ids of its own.
                subCondtion = new IssueAssigneeGroupCondition(issue,
                    new IssueAssigneeGroupConditionParams(conditionParams), new List<Guid>(), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCreateType)
            {
                subCondtion = new IssueCreateTypeCondition(issue,
                    new IssueCreateTypeConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCostCenter)
            {
                subCondtion = new IssueCostCenterCondition(issue, new IssueCostCenterConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssigneeIsLoggedUser)
            {
                // One of the few issue conditions that receives the calling-user service, since it
                // compares the assignee with whoever is making the call.
                subCondtion = new IssueAssigneeIsLoggedUserCondition((Issue)issue,
                    new IssueAssigneeIsLoggedUserConditionParams(conditionParams), userService,
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentIsInternalEntry)
            {
                // Internal-entry flag of the last comment; comment type is checked by the next
                // branch with a separate params type.
                subCondtion = new IssueLastCommentIsInternalEntryCondition((Issue)issue,
                    new IssueLastCommentIsInternalEntryConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentType)
            {
                subCondtion = new IssueLastCommentTypeCondition((Issue)issue,
                    new IssueLastCommentTypeConditionParams(conditionParams), context);
            }           
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAssetType)
            {
                // Matches on the type of assets attached to the issue; IssueAssetCondition further
                // down matches the assets themselves.
                subCondtion = new IssueAssetTypeCondition(issue, new IssueAssetTypeConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCIType)
            {
                // Matches on CI types; IssueConfigurationItemCondition below matches the
                // configuration items themselves, and IssueRelatedCIsCondition matches related
                // ones.
                subCondtion = new IssueCITypeCondition(issue, new IssueCITypeConditionParams(conditionParams),
                   context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAsset)
            {
                subCondtion = new IssueAssetCondition(issue, new IssueAssetConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueConfigurationItem)
            {
                subCondtion = new IssueConfigurationItemCondition(issue,
                    new IssueConfigurationItemConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRelatedConfigurationItems)
            {
                subCondtion = new IssueRelatedCIsCondition(issue,
                    new IssueRelatedCIsConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomNumericAttribute)
            {
                // The generic NumericCondition is built directly with the issue; there is no
                // issue-specific numeric class.
                subCondtion = new NumericCondition(issue, new NumericConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueReporterParams)
            {
                // Reporter parameters are checked by their own condition; author parameters follow
                // with a parallel class and params type.
                subCondtion = new IssueReporterParamsCondition(issue,
                    new IssueReporterParamsConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthorParams)
            {
                subCondtion = new IssueAuthorParamsCondition(issue,
                    new IssueAuthorParamsConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthorEmail)
            {
                subCondtion = new IssueAuthorEmailCondition(issue,
                    new IssueAuthorEmailConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRecipientEmail)
            {
                // To-recipients and Cc-recipients are separate condition types, with the Cc
                // variant handled by the next branch.
                subCondtion = new IssueRecipientEmailCondition(issue,
                    new IssueRecipientEmailConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRecipientEmailCc)
            {
                subCondtion = new IssueRecipientEmailCcCondition(issue,
                    new IssueRecipientEmailCcConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueApproval)
            {
                // Unlike its neighbours this condition gets the operator and the left operand
                // value directly, with no params object, so the right operand and attribute id are
                // not passed on.
                subCondtion = new IssueApprovalCondition((Issue)issue, conditionParams.Operator, conditionParams.LeftOperandValue, context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueExistsDocumentToPersonRelation)
            {
                // Builds an ExistsDocumentToPersonRelationConditionParams from the shared params
                // and passes it with the issue and context.
                subCondtion = new IssueExistsDocumentToPersonRelationCondition((Issue)issue, new ExistsDocumentToPersonRelationConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueWorkflowStage)
            {
                subCondtion = new IssueWorkflowStageCondition((Issue)issue, new IssueWorkflowStageConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHasRelatedIssue)
            {
                subCondtion = new IssueHasRelatedIssueCondition((Issue)issue, new IssueHasRelatedIssueConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHasStageActionsTobeProcessed)
            {
                // Receives the raw ConditionParams unchanged rather than a type-specific params
                // object built from it.
                subCondtion = new IssueHasStageActionsTobeProcessedCondition((Issue)issue, conditionParams, context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastAddedWorkflowStageActionName)
            {
                // The last added stage action name and the last called stage action, in the next
                // branch, are separate condition types with separate params classes.
                subCondtion = new IssueLastAddedWorkflowStageActionNameCondition((Issue)issue, new IssueLastAddedWorkflowStageActionNameConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCalledWorkflowStageAction)
            {
                subCondtion = new IssueLastCalledWorkflowStageActionCondition((Issue)issue, new IssueLastCalledWorkflowStageActionConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCategoryChangeAuthor)
            {
                subCondtion = new IssueLastCategoryChangeAuthorCondition((Issue)issue, new IssueLastCategoryChangeAuthorConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentAuthorEmail)
            {
                // Matches on the email of the last comment's author, separate from the comment
                // content and type branches above.
                subCondtion = new IssueLastCommentAuthorEmailCondition(issue,
                    new IssueLastCommentAuthorEmailConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueWorkLogType)
            {
                subCondtion = new IssueWorkLogTypeCondition((Issue)issue, new IssueWorkLogTypeConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastStatusChangeAuthor)
            {
                subCondtion = new IssueLastStatusChangeAuthorCondition((Issue)issue, new IssueLastStatusChangeAuthorConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAllTaskTemplatesDone)
            {
                subCondtion = new IssueAllTaskTemplatesDoneCondition((Issue)issue, new IssueAllTaskTemplatesDoneConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueIsInJira)
            {
                // This branch and the three Jira branches that follow all take the issue and
                // context; the Jira-specific data is read inside each condition.
                subCondtion = new IssueIsInJiraCondition(issue, new IssueIsInJiraConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.JiraIssuePriority)
            {
                subCondtion = new JiraIssuePriorityCondition(issue, new JiraIssuePriorityConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.JiraIssueStatus)
            {
                subCondtion = new JiraIssueStatusCondition(issue, new JiraIssueStatusConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.JiraIssueProject)
            {
                subCondtion = new JiraIssueProjectCondition(issue, new JiraIssueProjectConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssuePersonHasAnySubordinates)
            {
                // Subordinates of a person linked to the issue; the calling user's own
                // subordinates are handled near the end by UserHasSubordinatesCondition.
                subCondtion = new IssuePersonHasAnySubordinatesCondition(issue, new IssuePersonHasAnySubordinatesConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueRelatedPersonIsAbsent)
            {
                subCondtion = new IssueRelatedPersonIsAbsentCondition(issue,
                    new IssueRelatedPersonIsAbsentConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserGroupExistsWithMembers)
            {
                // Takes the context before the calling-user service, the reverse of the argument
                // order used by the user conditions at the end of the method.
                subCondtion = new UserGroupExistsWithMembersCondition(issue, new UserGroupExistsWithMembersConditionParams(conditionParams),
                    context, userService);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.SubscriptionTimeRemaining)
            {
                subCondtion = new SubscriptionTimeRemainingCondition(issue, new SubscriptionTimeRemainingConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAttributeValueExistsInContext)
            {
                // Checks whether an issue attribute value exists in the context, using the issue,
                // its own params type and the data context.
                subCondtion = new IssueAttributeValueExistsInContextCondition(issue, new IssueAttributeValueExistsInContextConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueHttpRequestHistoryStatusCode)
            {
                subCondtion = new IssueHttpRequestHistoryStatusCodeCondition(issue, new IssueHttpRequestHistoryStatusCodeConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssuePreviousStatus)
            {
                // The last issue branch; any issue condition type not listed in this chain leaves
                // the result as it was, null at this point.
                subCondtion = new IssuePreviousStatusCondition(issue, new IssuePreviousStatusConditionParams(conditionParams), context);
            }
        }
        
        // For an issue relation only four condition types apply; any other type leaves the result
        // untouched, so a value set by the issue block survives.
        var issueRelation = subjects.OfType<IssueRelation>().FirstOrDefault();
        if (issueRelation != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAsset)
            {
                // IssueAssetCondition works on an issue, so a placeholder Issue is built in memory
                // whose asset list holds just the relation's asset.
                subCondtion = new IssueAssetCondition(new Issue()
                {
                    Id = new Guid(),
                    Assets = new List<Asset>()
                    {
                        new Asset()
                        {
                            // When AssetId has no value, GetValueOrDefault yields default(Guid),
                            // so the placeholder still carries exactly one asset entry.
                            Id = issueRelation.AssetId.GetValueOrDefault()
                        }
                    }
                }, new IssueAssetConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueConfigurationItem)
            {
                // Same placeholder approach as the asset branch, wrapping the relation's
                // configuration item in an in-memory Issue for IssueConfigurationItemCondition.
                subCondtion = new IssueConfigurationItemCondition(new Issue()
                {
                    Id = new Guid(),
                    ConfigurationItems = new List<ConfigurationItem>()
                    {
                        new ConfigurationItem()
                        {
                            Id = issueRelation.ConfigurationItemId.GetValueOrDefault()
                        }
                    }
                }, new IssueConfigurationItemConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomBitAttribute)
            {
                // The relation itself is the subject here, so bit attributes are read from the
                // relation rather than from an issue.
                subCondtion = new BooleanCondition(issueRelation, new BooleanConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomDictionaryAttribute)
            {
                subCondtion = new DictionaryCondition(issueRelation, new DictionaryConditionParams(conditionParams),
                    context);
            }
        }

        // Only the generic bit and dictionary condition types are handled for a CI relation here;
        // relation-specific types are handled by the later block on the same object.
        var ciRelation = subjects.OfType<CIRelation>().FirstOrDefault();
        if (ciRelation != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomBitAttribute)
            {
                subCondtion = new BooleanCondition(ciRelation, new BooleanConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomDictionaryAttribute)
            {
                subCondtion = new DictionaryCondition(ciRelation, new DictionaryConditionParams(conditionParams),
                    context);
            }
        }

        // The first Document in the list is the subject; none of these branches checks the other
        // subject types.
        var documentment = subjects.OfType<Document>().FirstOrDefault();
        if (documentment != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.DocumentType)
            {
                subCondtion = new DocumentTypeCondition(documentment, new DocumentTypeConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.DocumentStatus)
            {
                subCondtion = new DocumentStatusCondition(documentment, new DocumentStatusConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.DocumentDateDifference)
            {
                // DocumentDateDifferenceCondition receives no context, so the attribute
                // definitions and this document's values are loaded here and handed over; .Result
                // blocks until each repository call completes.
                var attributes = context.AttributeDefinitionDAORepository
                    .GetAllDocumentAttributes(null, new DataQuery())
                    .Result
                    .Data;

                // Replaces whatever AttributeValues the caller put on the document with a fresh
                // load, and the caller's object keeps the new list after this method returns.
                documentment.AttributeValues = context.DocumentAttributeValueRepository
                    .GetAllForDocument(documentment.Id, new DataQuery())
                    .Result
                    .Data;

                subCondtion = new DocumentDateDifferenceCondition(documentment, attributes,
                    new DateDifferenceConditionParams(conditionParams));
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.DocumentCustomDictionaryAttribute)
            {
                subCondtion = new DocumentDictionaryCondition(documentment,
                    new DictionaryConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomBitAttribute)
            {
                // The null-conditional yields null when AttributeValues is null, and null == false
                // is false, so values are loaded only when the list exists and is empty; a null
                // list is passed through to the condition as it is.
                if (documentment.AttributeValues?.Any() == false)
                {
                    documentment.AttributeValues = context.DocumentAttributeValueRepository.GetAllForDocument(documentment.Id, new DataQuery()).Result.Data;
                }

                // Runs whether or not the load above happened, so the condition sees either the
                // caller's values or the freshly loaded ones.
                subCondtion = new BooleanCondition(documentment, new BooleanConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomDictionaryAttribute)
            {
                // Same empty-list-only reload as the bit attribute branch, done before the generic
                // dictionary condition reads the values.
                if (documentment.AttributeValues?.Any() == false)
                {
                    documentment.AttributeValues = context.DocumentAttributeValueRepository.GetAllForDocument(documentment.Id, new DataQuery()).Result.Data;
                }

                subCondtion = new DictionaryCondition(documentment,
                    new DictionaryConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.DocumentDepartment)
            {
                // Department matching for documents takes the document, its params and the
                // context, with no preloading.
                subCondtion = new DocumentDepartmentCondition(documentment, new DocumentDepartmentConditionParams(conditionParams), context);
            }
        }

        // The first Asset in the list; asset conditions never look at an issue even when one is
        // present in the same list.
        var asset = subjects.OfType<Asset>().FirstOrDefault();
        if (asset != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetType)
            {
                subCondtion = new AssetTypeCondition(asset, new AssetTypeConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetDateDifference)
            {
                // AssetDateDifferenceCondition gets no context, so the asset attribute definitions
                // and this asset's values are loaded up front with blocking .Result calls.
                var attributes = context.AttributeDefinitionDAORepository
                    .GetAllAssetAttributes(null, new DataQuery()).Result.Data;

                // Overwrites the caller's asset.AttributeValues unconditionally, unlike the
                // document dictionary and bit branches, which reload only an empty list.
                asset.AttributeValues = context.AssetAttributeValueRepository
                    .GetAllForAssetAsync(asset.Id, new DataQuery()).Result.Data;

                subCondtion = new AssetDateDifferenceCondition(asset, attributes,
                    new DateDifferenceConditionParams(conditionParams));
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetVendor)
            {
                // Vendor, model and name conditions all share AssetTextFieldConditionParams and
                // differ only in the condition class.
                subCondtion = new AssetVendorTextFieldCondition(asset,
                    new AssetTextFieldConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetModel)
            {
                subCondtion = new AssetModelCondition(asset, new AssetTextFieldConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetName)
            {
                subCondtion = new AssetNameTextFieldCondition(asset,
                    new AssetTextFieldConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetState)
            {
                subCondtion = new AssetStateCondition(asset, new AssetStateConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.ConfirmationForAsset)
            {
                // Confirmation state of the asset is checked with
                // ConfirmationForAssetsConditionParams and the data context.
                subCondtion = new ConfirmationForAssetsCondition(asset,
                    new ConfirmationForAssetsConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetBitAttribute)
            {
                subCondtion = new AssetBitAttributeCondition(asset, new AssetBitAttributeConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.LastGeneratedAssetProtocol)
            {
                subCondtion = new LastGeneratedAssetProtocolCondition(asset, new LastGeneratedAssetProtocolConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.LastUpdatedAssetAttribute)
            {
                subCondtion = new LastUpdatedAssetAttributeCondition(asset, new LastUpdatedAssetAttributeConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetDateTimeAttributes)
            {
                // Same two blocking loads as the date-difference branch, because
                // AssetDateTimeAttributesCondition is also built without a context.
                var attributes = context.AttributeDefinitionDAORepository
                    .GetAllAssetAttributes(null, new DataQuery()).Result.Data;

                asset.AttributeValues = context.AssetAttributeValueRepository
                    .GetAllForAssetAsync(asset.Id, new DataQuery()).Result.Data;

                // Uses DateTimeAttributesConditionParams, not the DateDifferenceConditionParams
                // shared by the date-difference branches.
                subCondtion = new AssetDateTimeAttributesCondition(asset, attributes,
                    new DateTimeAttributesConditionParams(conditionParams));
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetOrganizationalStructure)
            {
                subCondtion = new AssetOrganizationalStructureCondition(asset, new AssetOrganizationalStructureConditionParams(conditionParams), context);
            }
        }

        // Person conditions apply to a Person in the subjects list, not to the calling user, who
        // is handled by the checks at the end.
        var person = subjects.OfType<Person>().FirstOrDefault();
        if (person != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.PersonHasAnyAssignAsset)
            {
                subCondtion = new PersonHasAnyAssignAssetCondition(person,
                    new PersonHasAnyAssignAssetConditionParams(conditionParams), context);
            }

            // These are separate if statements rather than an else-if chain, so each is tested; if
            // more than one matched, the last assignment would stand.
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.PersonHasAssignedAssetOfType)
            {
                subCondtion = new PersonHasAssignedAssetOfTypeCondition(person,
                    new PersonHasAssignedAssetOfTypeConditionParams(conditionParams), context);
            }

            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.PersonHasAnyOpenedIssue)
            {
                subCondtion = new PersonHasAnyOpenedIssueCondition(person,
                    new PersonHasAnyOpenedIssueConditionParams(conditionParams), context);
            }
        }

        // The first Organization in the list; only its type and generic dictionary attributes are
        // handled here.
        var organization = subjects.OfType<Organization>().FirstOrDefault();
        if (organization != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.OrganizationType)
            {
                // Built without the context, so the type check works only from the organization
                // object and the parsed params.
                subCondtion = new OrganizationTypeCondition((Organization)organization,
                    new OrganizationTypeConditionParams(conditionParams));
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCustomDictionaryAttribute)
            {
                // Loads organization attribute values only when the list exists and is empty; a
                // null list is left null because the comparison with false fails.
                if (organization.AttributeValues?.Any() == false)
                {
                    organization.AttributeValues = context.OrganizationAttributeValueRepository
                        .GetAllForOrganization(organization.Id, new DataQuery()).Result.Data;
                }

                subCondtion = new DictionaryCondition((Organization)organization,
                    new DictionaryConditionParams(conditionParams), context);
            }
        }

        // The first Agent in the list is taken as the device; its name, model and IMEI conditions
        // share one params type.
        var mobileDevice = subjects.OfType<Agent>().FirstOrDefault();
        if (mobileDevice != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.MobileDeviceName)
            {
                subCondtion = new MobileDeviceNameCondition(mobileDevice,
                    new MobileDeviceTextFieldConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.MobileDeviceModel)
            {
                subCondtion = new MobileDeviceModelCondition(mobileDevice, new MobileDeviceTextFieldConditionParams(conditionParams),
                    context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.MobileDeviceImeiNo)
            {
                subCondtion = new MobileDeviceIMEINoCondition(mobileDevice, new MobileDeviceTextFieldConditionParams(conditionParams),
                    context);
            }
        }

        var configurationItem = subjects.OfType<ConfigurationItem>().FirstOrDefault();
        if (configurationItem != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIDateDifference)
            {
                // Loads all CI attribute definitions for the date-difference check; unlike the
                // asset and document branches, no attribute values are loaded onto the item here,
                // and the condition also receives the context.
                var attributes = context.AttributeDefinitionDAORepository
                    .GetAllCIAttributes(null, new DataQuery()).Result.Data;

                subCondtion = new CIDateDifferenceCondition(configurationItem, attributes,
                    new DateDifferenceConditionParams(conditionParams), context);
            }
        }
        
        // The same first CIRelation as the earlier block; this one handles relation type, date
        // difference and active state.
        var ciRel = subjects.OfType<CIRelation>().FirstOrDefault();
        if (ciRel != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationType)
            {
                subCondtion = new CIRelationTypeCondition(ciRel,
                    new CIRelationTypeConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationDateDifference)
            {
                // Loads the CI relation attribute definitions with a blocking call and passes them
                // with the context to the date-difference condition.
                var attributes = context.AttributeDefinitionDAORepository.GetAllCIRelationAttributes(null, new DataQuery()).Result.Data;

                subCondtion = new CIRelationDateDifferenceCondition(ciRel, attributes,
                    new DateDifferenceConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationIsActive)
            {
                subCondtion = new CIRelationIsActiveCondition(ciRel,
                    new CIRelationIsActiveConditionParams(conditionParams), context);
            }
        }

        // The first KnowledgeBasePost in the list; status, last rate value and date difference are
        // the only condition types handled.
        var knowledgeBasePost = subjects.OfType<KnowledgeBasePost>().FirstOrDefault();
        if (knowledgeBasePost != null)
        {
            if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.KnowledgeBasePostStatus)
            {
                subCondtion = new KnowledgeBasePostStatusCondition(knowledgeBasePost, new KnowledgeBasePostStatusConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.KnowledgeBasePostLastRateValue)
            {
                subCondtion = new KnowledgeBasePostLastRateValueCondition(knowledgeBasePost, new KnowledgeBasePostLastRateValueConditionParams(conditionParams), context);
            }
            else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.KnowledgeBasePostDateDifference)
            {
                // Knowledge base post attribute definitions are loaded with a blocking call; the
                // post's own values are not loaded here.
                var attributes = context.AttributeDefinitionDAORepository
                    .GetAllKnowledgeBasePostAttributes(null, new DataQuery()).Result.Data;
                subCondtion = new KnowledgeBasePostDateDifferenceCondition(knowledgeBasePost, attributes,
                    new DateDifferenceConditionParams(conditionParams), context);
            }
        }
        
        // The calling-user checks run after every subject block and regardless of subjects, so a
        // match here replaces any subject condition. The || short-circuits, so for UserHasRole
        // LeftOperandValue is never read, while every other path calls Contains on it and needs it
        // non-null.
        if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserHasRole
            || conditionParams.LeftOperandValue.Contains("LoggedUser.Roles.Any.Id"))
        {
            var param = new UserHasRoleConditionParams(conditionParams);
            // Role ids come from the params object parsed from the condition, and the check is
            // made against the calling-user service.
            subCondtion = new UserHasRoleConditionCondition(param, userService, param.RoleIds);
        }
        else if (conditionParams.ConditionType == (int)Pelbefen.Shared.Helpdesk.RuleConditionType.UserFromConditionalGroup)
        {
            // Only this branch and the UserHasRole one are chosen by condition type; all later
            // branches are chosen by substrings of LeftOperandValue.
            subCondtion = new UserFromConditionalGroupCondition(new UserFromConditionalGroupConditionParams(conditionParams), userService, context);
        }
        else if (conditionParams.LeftOperandValue.Contains("LoggedUser.JobTitle.Any"))
        {
            // Loads the calling person with OrganizationPerson included and takes Data[0], so the
            // caller's UserId has to resolve to a stored person; the same lookup repeats in the
            // department, location, structure and company branches.
            var user = context.PersonDAORepository.GetAsync(userService.UserId, new DataQuery().AddWith(nameof(Person.OrganizationPerson))).Result.Data[0];
            subCondtion = new UserHasJobTitleConditionCondition(new UserHasJobTitleConditionParams(conditionParams), userService, user);
        }
        else if (conditionParams.LeftOperandValue.Contains("LoggedUser.Department.Any"))
        {
            var user = context.PersonDAORepository.GetAsync(userService.UserId, new DataQuery().AddWith(nameof(Person.OrganizationPerson))).Result.Data[0];
            subCondtion = new UserFromDepartmentCondition(new UserFromDepartmentConditionParams(conditionParams), userService, user);
        }
        else if (conditionParams.LeftOperandValue.Contains("LoggedUser.Location.Any"))
        {
            var user = context.PersonDAORepository.GetAsync(userService.UserId, new DataQuery().AddWith(nameof(Person.OrganizationPerson))).Result.Data[0];
            subCondtion = new UserFromLocationCondition(new UserFromLocationConditionParams(conditionParams), userService, user);
        }
        else if (conditionParams.LeftOperandValue.Contains("LoggedUser.OrganizationalStructure.Any"))
        {
            var user = context.PersonDAORepository.GetAsync(userService.UserId, new DataQuery().AddWith(nameof(Person.OrganizationPerson))).Result.Data[0];
            subCondtion = new UserFromOrganizationalStructureCondition(new UserFromOrganizationalStructureConditionParams(conditionParams), userService, user);
        }
        else if (conditionParams.LeftOperandValue.Contains("LoggedUser.Company.Any"))
        {
            var user = context.PersonDAORepository.GetAsync(userService.UserId, new DataQuery().AddWith(nameof(Person.OrganizationPerson))).Result.Data[0];
            subCondtion = new UserFromCompanyCondition(new UserFromCompanyConditionParams(conditionParams), userService, user);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.AssignedRoles.Any.Id"))
        {
            var param = new UserHasRoleConditionParams(conditionParams);
            // Builds the same condition as the LoggedUser.Roles.Any.Id path, just reached through
            // a different left operand text.
            subCondtion = new UserHasRoleConditionCondition(param, userService, param.RoleIds);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.AssignedUserGroups.Any.Id"))
        {
            // Fetches the groups of the calling user with a blocking call; UserId is converted to
            // a nullable Guid to fit the repository signature.
            var groups = context.UserGroupRepository.GetAllUserGroupForUser(userService.UserId as Guid?, null).Result.Data;
            subCondtion = new UserHasGroupCondition(new UserHasGroupConditionParams(conditionParams), userService, groups);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.Organizations.Any.Id"))
        {
            // Loads the calling person and keeps only the OrganizationId values that are set; rows
            // with organization ids A, null and B give the list [A, B]. First throws when the
            // lookup returns no person.
            var orgs = context.PersonDAORepository.GetAsync(userService.UserId, new DataQuery().AddWith(nameof(Person.OrganizationPerson))).Result.Data.First().OrganizationPerson.Where(x => x.OrganizationId != null).Select(c => c.OrganizationId.Value).ToList();
            subCondtion = new UserFromOrganizationCondition(new UserFromOrganizationConditionParams(conditionParams), userService, orgs);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.Organizations.WithBitAttributeValue"))
        {
            // Bit, numeric and dictionary attribute checks on the user's organizations each get
            // the context and do their own lookups.
            subCondtion = new UserOrganizationWithBitAttributeValueCondition(new UserOrganizationWithBitAttributeValueConditionParams(conditionParams), userService, context);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.Organizations.WithNumericAttributeValue"))
        {
            subCondtion = new UserOrganizationWithNumericAttributeValueCondition(new UserOrganizationWithNumericAttributeValueConditionParams(conditionParams), userService, context);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.Organizations.WithDictionaryAttributeValue"))
        {
            subCondtion = new UserOrganizationWithDictionaryAttributeValueCondition(new UserOrganizationWithDictionaryAttributeValueConditionParams(conditionParams), userService, context);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.Id"))
        {
            // User.Id is tested only after every longer User.* text above, since a value
            // containing one of those texts never gets this far.
            subCondtion = new HasUserCondition(new HasUserConditionParams(conditionParams), userService);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.IsAgent"))
        {
            subCondtion = new UserIsAgentCondition(new UserIsAgentConditionParams(conditionParams), userService);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.WithBitAttributeValue"))
        {
            // Bit attributes of the user record itself, as distinct from the
            // User.Organizations.WithBitAttributeValue branch above.
            subCondtion = new UserWithBitAttributeValueCondition(new UserWithBitAttributeValueConditionParams(conditionParams), userService, context);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.HasSubordinates"))
        {
            subCondtion = new UserHasSubordinatesCondition(new UserHasSubordinatesConditionParams(conditionParams), userService, context);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.IsManagerOfAnyLocationStructure"))
        {
            subCondtion = new UserIsManagerOfAnyLocationStructureCondition(new UserIsManagerOfAnyLocationStructureConditionParams(conditionParams), userService, context);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.IsManagerOfAnyOrganizationalStructure"))
        {
            subCondtion = new UserIsManagerOfAnyOrganizationalStructureCondition(new UserIsManagerOfAnyOrganizationalStructureConditionParams(conditionParams), userService, context);
        }
        else if (conditionParams.LeftOperandValue.Contains("User.EmailAddress"))
        {
            // Last branch; a LeftOperandValue matching none of these texts leaves any earlier
            // result in place.
            subCondtion = new UserEmailAddressCondition(new UserEmailAddressConditionParams(conditionParams), userService,context);
        }
        
        // May return null when no branch matched, so callers have to handle a missing condition.
        return subCondtion;
    }

    /// <summary>
    /// Parses value as JSON into T using JsonConvert's default settings.
    /// </summary>
    private T Deserialize<T>(string value)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
    }
}

/*
 * Exposes the HTTP write endpoints for rule condition definitions. Each action binds one
 * condition-specific command from the JSON request body, hands it to MediatR and turns the
 * handler's result into a response through a base-class helper: CreateResult, UpdateResult or
 * DeleteResult. The controller declares no fields of its own; it reaches the mediator through the
 * inherited _mediator, which the constructor fills through the base class from dependency
 * injection on each request. The actions do no checking or storing themselves; that work belongs
 * to the handler MediatR resolves for each command type, so an action only chooses the route and
 * the command type. Delete is the one action that builds its command itself, from the route id.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AgentsInventory.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
  /// <summary>
  /// These class-level attributes cover every action below, since none overrides them. [Authorize]
  /// demands an authenticated caller before any action runs. [ApiController] makes attribute routes
  /// mandatory, answers invalid model state with an automatic 400 and infers body or route binding
  /// for parameters that lack a source attribute. The route prefix places each action under
  /// api/HelpDesk/RuleConditionDefinitions/. The list query type and the single-item query type are
  /// passed to the base controller as its two type arguments.
  /// </summary>
  [Authorize]
  [ApiController]
  [Route("api/HelpDesk/RuleConditionDefinitions")]
  public class RuleConditionDefinitionsController : NewReadController<GetRuleConditionDefinitionListQuery, GetRuleConditionDefinitionQuery>
  {
    /// <summary>
    /// Passes the injected database context, mediator and AutoMapper instance straight to the base
    /// constructor; this class adds nothing to construction. If the container cannot supply any of
    /// the three, the controller cannot be activated and none of its actions can be reached.
    /// </summary>
    public RuleConditionDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper) { }


    #region Create
    /// <summary>
    /// Answers POST api/HelpDesk/RuleConditionDefinitions/CreateIssueCategoryCondition. The JSON
    /// body is deserialized into the command type. A malformed body, or a command that fails its
    /// validation attributes, produces a 400 from [ApiController] before the method body is
    /// entered. The create actions that follow repeat this shape and differ only in route text and
    /// command type.
    /// </summary>
    [HttpPost("CreateIssueCategoryCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueCategoryRuleConditionCommand command)
    {
      // Send looks up the handler registered for this command's exact runtime type and awaits its
      // response. If no handler is registered, MediatR throws. Nothing in this controller catches
      // exceptions, so dispatch and handler failures propagate to the ASP.NET Core pipeline.
      var result = await _mediator.Send(command);
      // CreateResult is a base-controller helper that turns the handler's result into the HTTP
      // response, so status codes for creates are decided there, not in this class.
      return CreateResult(result);
    }
    /// <summary>
    /// These actions all share the C# name Create. The compiler tells them apart only by parameter
    /// type, so every overload needs a distinct command type. HTTP dispatch ignores the method name
    /// and uses the attribute route instead. A new Create that takes a command type already used
    /// here will not compile. A second POST action with a template already in use compiles, but
    /// requests to that template then fail as ambiguous at run time.
    /// </summary>
    [HttpPost("CreateIssueImpactCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueImpactRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// Priority, impact, urgency, status and category each have their own route and command type,
    /// and nothing between them is shared here. Adding a property to one of these commands
    /// therefore needs no change in this controller, only in the DTO and whatever handles it.
    /// </summary>
    [HttpPost("CreateIssuePriorityCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssuePriorityRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueStatusCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueStatusRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The relation-based status condition has a separate route from the plain status condition
    /// above. Route templates are matched as whole segments, not by prefix, so a request to
    /// CreateIssueStatusCondition never reaches this action, and the reverse holds too.
    /// </summary>
    [HttpPost("CreateIssueStatusOfRelatedIssuesCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueStatusOfRelatedIssuesRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// For this condition the command type name keeps the RuleCondition infix, and so does its
    /// update command further down. That is not the case for every condition pair here, so look up
    /// the exact type name rather than inferring it from the route.
    /// </summary>
    [HttpPost("CreateIssueStatusLastChangedDateDifferenceCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueStatusLastChangedDateDifferenceRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueTextFieldCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueTextFieldRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueUrgencyCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueUrgencyRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The RelatedPerson command is declared in one of the imported namespaces like the rest. Only
    /// its type, not its namespace, decides which handler MediatR picks.
    /// </summary>
    [HttpPost("CreateIssueRelatedPersonCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueRelatedPersonRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueReporterOrganizationCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterOrganizationRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The four ReporterOrganization routes (plain, Bit, Numeric, Dictionary) each bind a different
    /// command type. A body posted to the wrong route is read as that route's type. By default the
    /// framework's JSON binder ignores properties the type does not declare, so such fields are
    /// dropped silently rather than rejected.
    /// </summary>
    [HttpPost("CreateIssueReporterOrganizationBitCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterOrganizationBitRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }

    [HttpPost("CreateIssueReporterOrganizationNumericCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterOrganizationNumericRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueReporterOrganizationDictionaryCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterOrganizationDictionaryRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The SLA remaining-time command type has no Rule infix in its name, unlike most of its
    /// neighbours. Search for CreateIssueSLARemainingTimeConditionCommand exactly when tracing this
    /// action to its handler.
    /// </summary>
    [HttpPost("CreateIssueSLARemainingTimeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueSLARemainingTimeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }

    /// <summary>
    /// ServiceCompany, Type, CommunicationChannel and MailBoxConfiguration follow the same bind,
    /// send and CreateResult pattern. Each route template is distinct, which keeps POST dispatch
    /// unambiguous.
    /// </summary>
    [HttpPost("CreateIssueServiceCompanyCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueServiceCompanyRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueTypeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueTypeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateCommunicationChannelCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateCommunicationChannelRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueMailBoxConfigurationCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueMailBoxConfigurationRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// LastComment and LastCommentContent are separate conditions with separate routes and
    /// commands. The same family continues further down with IsInternalEntry, Type and AuthorEmail
    /// variants, each again its own pairing.
    /// </summary>
    [HttpPost("CreateIssueLastCommentCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastCommentRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueLastCommentContentCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastCommentContentRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// Dictionary and RelationDictionary conditions for issues bind different command types. Which
    /// one a client uses decides which handler runs, because dispatch is by command type and not by
    /// any value in the body.
    /// </summary>
    [HttpPost("CreateIssueDictionaryCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueDictionaryRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueRelationDictionaryCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueRelationDictionaryRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueBitAttributeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueBitAttributeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// Date-based issue conditions come in several separate forms: date difference, created date,
    /// created weekday, and the status last-changed difference near the top. Each maps to its own
    /// command and therefore its own handler.
    /// </summary>
    [HttpPost("CreateIssueDateDifferenceCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueDateDifferenceRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueCreatedDateCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueCreatedDateRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueCreatedWeekDayCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueCreatedWeekDayRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueAssigneeGroupCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAssigneeGroupRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueCreateTypeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueCreateTypeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The route text says CITypeCondition but the body binds CreateAssetTypeRuleConditionCommand.
    /// Clients call this route by its CI name, while a maintainer tracing the handler must look for
    /// the AssetType command. The matching update route further down has the same pairing.
    /// </summary>
    [HttpPost("CreateCITypeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateAssetTypeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }




    [HttpPost("CreateIssueCostCenterCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueCostCenterRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// AssigneeIsLoggedUser takes a command like any other condition. The controller passes no user
    /// or request context to the mediator, so whatever that command carries comes from the request
    /// body.
    /// </summary>
    [HttpPost("CreateIssueAssigneeIsLoggedUserCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAssigneeIsLoggedUserRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueLastCommentIsInternalEntryCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastCommentIsInternalEntryRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueLastCommentTypeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastCommentTypeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// IssueAssetType, IssueCIType and the earlier CITypeCondition are three separate routes with
    /// three distinct command types. Do not merge them, or clients posting to one route will have
    /// their body bound to a different type.
    /// </summary>
    [HttpPost("CreateIssueAssetTypeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAssetTypeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueCITypeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueCITypeRuleConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueAssetCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAssetRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }

    /// <summary>
    /// Blank lines in this region separate groups only visually; grouping has no effect on routing
    /// or on the order in which MediatR handlers run.
    /// </summary>
    [HttpPost("CreateIssueRelatedCIsCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueRelatedCIsRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }

    [HttpPost("CreateIssueNumericAttributeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueNumericAttributeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// Asset date difference and asset date-time attribute conditions are distinct endpoints, each
    /// sending its own command type.
    /// </summary>
    [HttpPost("CreateAssetDateDifferenceCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateAssetDateDifferenceRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateAssetDateTimeAttributesCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateAssetDateTimeAttributesRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The Document conditions (date difference, type, status, dictionary) sit together here. A
    /// Document department condition is added further down at CreateDocumentDepartmentCondition,
    /// also with its own command.
    /// </summary>
    [HttpPost("CreateDocumentDateDifferenceCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateDocumentDateDifferenceRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateDocumentTypeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateDocumentTypeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateDocumentStatusCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateDocumentStatusRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateDocumentDictionaryCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateDocumentDictionaryRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// ReporterParams and AuthorParams are parallel conditions with separate commands. Likewise,
    /// the email conditions that follow split author, recipient and recipient Cc into three
    /// separate routes.
    /// </summary>
    [HttpPost("CreateIssueReporterParamsCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueReporterParamsRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueAuthorParamsCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAuthorParamsRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueAuthorEmailCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAuthorEmailRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueRecipientEmailCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueRecipientEmailRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueRecipientEmailCcCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueRecipientEmailCcRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueAuthorManagerCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAuthorManagerRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The route says AuthorCostCenter while the command type is named AuthorCC. The update route
    /// below pairs the same way, so search for CC when locating this command's handler.
    /// </summary>
    [HttpPost("CreateIssueAuthorCostCenterCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAuthorCCRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueApprovalCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueApprovalRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// Both this route and its command type read MobileDeviceTextField. The parameter name c does
    /// not take part in binding.
    /// </summary>
    [HttpPost("CreateMobileDeviceTextFieldCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateMobileDeviceTextFieldRuleConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    /// <summary>
    /// The route text and the command type both read AssetManagment, and route templates must be
    /// requested with exactly these letters. ASP.NET Core routing ignores case but not spelling, so
    /// a request with a differently spelled segment gets no match.
    /// </summary>
    [HttpPost("CreateAssetManagmentTextFieldCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateAssetManagmentTextFieldConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    /// <summary>
    /// The CIRelation conditions (type, active flag, date difference) and the CI date difference
    /// condition each have their own create route here and a matching update route below.
    /// </summary>
    [HttpPost("CreateCIRelationTypeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateCIRelationTypeConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    [HttpPost("CreateCIRelationIsActiveCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateCIRelationIsActiveConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    [HttpPost("CreateCIRelationDateDifferenceCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateCIRelationDateDifferenceRuleConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    [HttpPost("CreateCIDateDifferenceCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateCIDateDifferenceRuleConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    /// <summary>
    /// This route ends in RuleCondition rather than Condition. Template suffixes vary across this
    /// controller, so clients must copy each template exactly instead of building it from a
    /// pattern.
    /// </summary>
    [HttpPost("CreateExistsDocumentToPersonRelationRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateExistsDocumentToPersonRelationRuleConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    [HttpPost("CreatePersonHasAnyAssignAssetCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreatePersonHasAnyAssignAssetConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }

    /// <summary>
    /// The route reads PersonHasAnyAssignAssetOfType while the bound command is
    /// CreatePersonHasAssignedAssetOfTypeConditionCommand. Route and type names do not line up word
    /// for word.
    /// </summary>
    [HttpPost("CreatePersonHasAnyAssignAssetOfTypeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreatePersonHasAssignedAssetOfTypeConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    [HttpPost("CreatePersonHasAnyOpenedIssueCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreatePersonHasAnyOpenedIssueConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    /// <summary>
    /// The AssetState, ConfirmationForAssets and AssetBitAttribute routes end in RuleCondition.
    /// Their update counterparts below keep that suffix, so for these three the update route is the
    /// create route with Create swapped for Update.
    /// </summary>
    [HttpPost("CreateAssetStateRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateAssetStateRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }

    [HttpPost("CreateConfirmationForAssetsRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateConfirmationForAssetsRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }

    [HttpPost("CreateAssetBitAttributeRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateAssetBitAttributeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The workflow stage condition uses the same pattern as the others. Whatever stage data the
    /// condition needs travels inside the command body.
    /// </summary>
    [HttpPost("CreateIssueWorkflowStageCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueWorkflowStageRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The asset-protocol and last-updated-attribute conditions bind commands whose type names end
    /// in ConditionCommand without the Rule infix.
    /// </summary>
    [HttpPost("CreateLastGeneratedAssetProtocolCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateLastGeneratedAssetProtocolConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }

    [HttpPost("CreateLastUpdatedAssetAttributeCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateLastUpdatedAssetAttributeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The related-issue and stage-action conditions below (HasRelatedIssue,
    /// HasStageActionsTobeProcessed, LastAddedStageActionName, LastCalledStageAction,
    /// LastCategoryChangeAuthor) have create routes ending in RuleCondition or Condition. The
    /// create and update stems for several of them differ.
    /// </summary>
    [HttpPost("CreateIssueHasRelatedIssueCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueHasRelatedIssueRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueHasStageActionsTobeProcessedCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueHasStageActionsTobeProcessedRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueLastAddedStageActionNameRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastAddedStageActionNameRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueLastCalledStageActionRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastCalledStageActionRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueLastCategoryChangeAuthorRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastCategoryChangeAuthorRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// Three KnowledgeBasePost conditions follow: status, last rate value and date difference. The
    /// last rate value condition's update is reached with POST rather than PUT, so clients must use
    /// that verb for it.
    /// </summary>
    [HttpPost("CreateKnowledgeBasePostStatusRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateKnowledgeBasePostStatusRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateKnowledgeBasePostLastRateValueCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateKnowledgeBasePostLastRateValueConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateKnowledgeBasePostDateDifferenceRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateKnowledgeBasePostDateDifferenceRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueLastCommentAuthorEmailRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastCommentAuthorEmailRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueLastStatusChangeAuthorRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueLastStatusChangeAuthorRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// AllTaskTemplatesDone and the external-issue flag condition follow the same
    /// bind-send-CreateResult shape as every create above.
    /// </summary>
    [HttpPost("CreateIssueAllTaskTemplatesDoneRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAllTaskTemplatesDoneRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueIsInJiraRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueIsInJiraRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The Document department condition belongs with the Document group above but is declared
    /// here. Declaration order has no effect on routing, since each template is matched on its own.
    /// </summary>
    [HttpPost("CreateDocumentDepartmentCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateDocumentDepartmentRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateJiraIssuePriorityRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateJiraIssuePriorityRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateJiraIssueStatusRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateJiraIssueStatusRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// This route ends in Condition while the two routes just above it end in RuleCondition. Its
    /// command type still carries the RuleCondition infix.
    /// </summary>
    [HttpPost("CreateJiraIssueProjectCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateJiraIssueProjectRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssuePersonHasAnySubordinatesRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssuePersonHasAnySubordinatesRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The absent-related-person and subordinates conditions concern people linked to an issue.
    /// Each binds its own command, so the handlers stay separate.
    /// </summary>
    [HttpPost("CreateIssueRelatedPersonIsAbsentRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueRelatedPersonIsAbsentRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateUserGroupExistsWithMembersRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateUserGroupExistsWithMembersRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The subscription remaining-time condition's command has no Rule infix in its type name, like
    /// the SLA remaining-time command earlier.
    /// </summary>
    [HttpPost("CreateSubscriptionTimeRemainingCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateSubscriptionTimeRemainingConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssueAttributeValueExistsInContextCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueAttributeValueExistsInContextRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The HTTP request history status code condition is created here from its command like the
    /// rest. Whatever status codes it compares against are carried in the body.
    /// </summary>
    [HttpPost("CreateIssueHttpRequestHistoryStatusCodeRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPost("CreateIssuePreviousStatusRuleCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateIssuePreviousStatusRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// Last create action. Its update counterpart is the final action of the update region and also
    /// uses a parameter named c.
    /// </summary>
    [HttpPost("CreateAssetOrganizationalStructureCondition")]
    public virtual async Task<IActionResult> Create([FromBody] CreateAssetOrganizationalStructureConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }

    #endregion
    #region Update

    /// <summary>
    /// Update actions answer PUT at their named route followed by an {id} segment. Under
    /// [ApiController], the Guid parameter named id is inferred to bind from that route value. A
    /// segment that does not parse as a Guid fails model binding, which produces a 400 before the
    /// method runs.
    /// </summary>
    [HttpPut("UpdateIssueCategoryCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueCategoryConditionCommand command)
    {
      // The command bound from the body is what reaches the mediator, and its handler is selected
      // by the command type exactly as for creates.
      var result = await _mediator.Send(command);
      // UpdateResult is the base-controller helper for update responses. Actions in this region do
      // not all use it, so check each one before relying on a given status code.
      return UpdateResult(result);
    }

    [HttpPut("UpdateIssueImpactCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueImpactConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    [HttpPut("UpdateIssuePriorityCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssuePriorityConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    [HttpPut("UpdateIssueStatusCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueStatusConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    [HttpPut("UpdateIssueStatusOfRelatedIssuesCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueStatusOfRelatedIssuesConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    /// <summary>
    /// This update command keeps the RuleCondition infix, unlike the update commands around it,
    /// which end in ConditionCommand.
    /// </summary>
    [HttpPut("UpdateIssueStatusLastChangedDateDifferenceCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueStatusLastChangedDateDifferenceRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    [HttpPut("UpdateIssueTextFieldCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueTextFieldConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    [HttpPut("UpdateIssueUrgencyCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueUrgencyConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    /// <summary>
    /// The RelatedPerson update command also keeps the RuleCondition infix, matching its create
    /// command's naming.
    /// </summary>
    [HttpPut("UpdateIssueRelatedPersonCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueRelatedPersonRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    /// <summary>
    /// The four ReporterOrganization updates are named UpdateAsync, list the command first and
    /// carry no [FromBody]. [ApiController] still infers the body source for the complex command
    /// type and the route source for id, because id matches the template parameter. Method name and
    /// parameter order do not affect routing, which comes from the attribute.
    /// </summary>
    [HttpPut("UpdateIssueReporterOrganizationCondition/{id}")]
    public virtual async Task<IActionResult> UpdateAsync(UpdateIssueReporterOrganizationConditionCommand command, Guid id)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// The Bit, Numeric and Dictionary variants repeat the UpdateAsync shape. As overloads, each
    /// still needs a distinct command type to compile.
    /// </summary>
    [HttpPut("UpdateIssueReporterOrganizationBitCondition/{id}")]
    public virtual async Task<IActionResult> UpdateAsync(UpdateIssueReporterOrganizationBitConditionCommand command, Guid id)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueReporterOrganizationNumericCondition/{id}")]
    public virtual async Task<IActionResult> UpdateAsync(UpdateIssueReporterOrganizationNumericConditionCommand command, Guid id)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueReporterOrganizationDictionaryCondition/{id}")]
    public virtual async Task<IActionResult> UpdateAsync(UpdateIssueReporterOrganizationDictionaryConditionCommand command, Guid id)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// This action takes only the body command. The template still requires a segment after
    /// UpdateIssueSLARemainingTimeCondition for a request to match. The response is produced by
    /// CreateResult, the helper the create actions use.
    /// </summary>
    [HttpPut("UpdateIssueSLARemainingTimeCondition/{id}")]
    public virtual async Task<IActionResult> Update([FromBody] UpdateIssueSLARemainingTimeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// Same shape as the SLA update above: body-only parameter, a route that needs an {id} segment
    /// to match, and a response from CreateResult.
    /// </summary>
    [HttpPut("UpdateIssueServiceCompanyCondition/{id}")]
    public virtual async Task<IActionResult> Update([FromBody] UpdateIssueServiceCompanyConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// From here the Update(Guid id, [FromBody] command) signature resumes. Overload resolution
    /// again rests on the command type, since the Guid parameter is the same in each.
    /// </summary>
    [HttpPut("UpdateIssueTypeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueTypeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateCommunicationChannelCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateCommunicationChannelConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueMailBoxConfigurationCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueMailBoxConfigurationConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueLastCommentCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastCommentConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueLastCommentContentCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastCommentContentConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueDictionaryCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueDictionaryConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueRelationDictionaryCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueRelationDictionaryConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueBitAttributeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueBitAttributeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueDateDifferenceCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueDateDifferenceConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// The created-date and created-weekday updates return through CreateResult instead of
    /// UpdateResult, so their responses are shaped as the create actions' are.
    /// </summary>
    [HttpPut("UpdateIssueCreatedDateCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueCreatedDateConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPut("UpdateIssueCreatedWeekDayCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueCreatedWeekDayConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// As with its create route, UpdateCITypeCondition binds UpdateAssetTypeConditionCommand, so
    /// the route name and command name differ here too.
    /// </summary>
    [HttpPut("UpdateCITypeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateAssetTypeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueAssigneeGroupCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAssigneeGroupConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueCreateTypeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueCreateTypeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueCostCenterCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueCostCenterConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueAssigneeIsLoggedUserCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAssigneeIsLoggedUserConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueLastCommentIsInternalEntryCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastCommentIsInternalEntryConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueLastCommentTypeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastCommentTypeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueAssetTypeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAssetTypeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// The IssueCIType update uses the parameter name c. Binding and dispatch are the same as for
    /// the actions named command.
    /// </summary>
    [HttpPut("UpdateIssueCITypeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueCITypeConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueAssetCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAssetConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    [HttpPut("UpdateIssueRelatedCIsCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueRelatedCIsConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    [HttpPut("UpdateIssueNumericAttributeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueNumericAttributeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateAssetDateDifferenceCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateAssetDateDifferenceConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateAssetDateTimeAttributesCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateAssetDateTimeAttributesConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateDocumentDateDifferenceCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateDocumentDateDifferenceConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateDocumentTypeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateDocumentTypeConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateDocumentStatusCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateDocumentStatusConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateDocumentDictionaryCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateDocumentDictionaryConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueReporterParamsCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueReporterParamsConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueAuthorParamsCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAuthorParamsConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueAuthorEmailCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAuthorEmailConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueRecipientEmailCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueRecipientEmailConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueRecipientEmailCcCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueRecipientEmailCcConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueAuthorManagerCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAuthorManagerConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// The AuthorCostCenter update route binds UpdateIssueAuthorCCConditionCommand, mirroring the
    /// create pairing above.
    /// </summary>
    [HttpPut("UpdateIssueAuthorCostCenterCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAuthorCCConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueApprovalCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueApprovalConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateMobileDeviceTextFieldCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateMobileDeviceTextFieldConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    /// <summary>
    /// The route says PersonHasAnyAssignAsset and the command matches it. The OfType variant that
    /// follows binds UpdatePersonHasAssignedAssetOfTypeConditionCommand, repeating the name
    /// mismatch from its create route.
    /// </summary>
    [HttpPut("UpdatePersonHasAnyAssignAssetCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdatePersonHasAnyAssignAssetConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    [HttpPut("UpdatePersonHasAnyAssignAssetOfTypeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdatePersonHasAssignedAssetOfTypeConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    [HttpPut("UpdatePersonHasAnyOpenedIssueCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdatePersonHasAnyOpenedIssueConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    /// <summary>
    /// The AssetManagment update keeps the same letters in both route and command type as its
    /// create route. A request must use that exact segment text apart from case.
    /// </summary>
    [HttpPut("UpdateAssetManagmentTextFieldCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateAssetManagmentTextFieldConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    [HttpPut("UpdateCIRelationTypeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateCIRelationTypeConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    [HttpPut("UpdateCIRelationIsActiveCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateCIRelationIsActiveConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    /// <summary>
    /// These three updates have their own method names instead of Update. They are therefore not
    /// overloads of Update, and their names play no part in routing, which comes only from the
    /// attribute templates.
    /// </summary>
    [HttpPut("UpdateCIRelationDateDifferenceCondition/{id}")]
    public virtual async Task<IActionResult> UpdateCIRelationDateDifferenceRuleCondition(Guid id, [FromBody] UpdateCIRelationDateDifferenceRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateCIDateDifferenceCondition/{id}")]
    public virtual async Task<IActionResult> UpdateCIDateDifferenceRuleCondition(Guid id, [FromBody] UpdateCIDateDifferenceRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }

    /// <summary>
    /// The document-to-person relation update uses the RuleCondition suffix in its route, matching
    /// its create route exactly except for the verb prefix.
    /// </summary>
    [HttpPut("UpdateExistsDocumentToPersonRelationRuleCondition/{id}")]
    public virtual async Task<IActionResult> UpdateExistsDocumentToPersonRelationRuleCondition(Guid id, [FromBody] UpdateExistsDocumentToPersonRelationRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// The AssetState, ConfirmationForAssets and AssetBitAttribute updates return through
    /// CreateResult, so their responses follow the create helper's shaping rather than
    /// UpdateResult's.
    /// </summary>
    [HttpPut("UpdateAssetStateRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateAssetStateRuleConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    [HttpPut("UpdateConfirmationForAssetsRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateConfirmationForAssetsRuleConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    [HttpPut("UpdateAssetBitAttributeRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateAssetBitAttributeRuleConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }
    /// <summary>
    /// Workflow stage, last generated protocol and last updated attribute updates go through
    /// UpdateResult. The latter two use the short parameter name c.
    /// </summary>
    [HttpPut("UpdateIssueWorkflowStageCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueWorkflowStageConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    [HttpPut("UpdateLastGeneratedAssetProtocolCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateLastGeneratedAssetProtocolConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    [HttpPut("UpdateLastUpdatedAssetAttributeCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateLastUpdatedAssetAttributeConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueHasRelatedIssueCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueHasRelatedIssueConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueHasStageActionsTobeProcessedCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueHasStageActionsTobeProcessedConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// Here the update route drops the Rule part that the create route
    /// CreateIssueLastAddedStageActionNameRuleCondition has. The update template cannot be derived
    /// from the create template by swapping the prefix. The LastCalledStageAction,
    /// LastCategoryChangeAuthor and KnowledgeBasePostDateDifference pairs differ the same way.
    /// </summary>
    [HttpPut("UpdateIssueLastAddedStageActionNameCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastAddedStageActionNameConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueLastCalledStageActionCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastCalledStageActionConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueLastCategoryChangeAuthorCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastCategoryChangeAuthorConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// The KnowledgeBasePost status update route keeps RuleCondition, matching its create route.
    /// </summary>
    [HttpPut("UpdateKnowledgeBasePostStatusRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateKnowledgeBasePostStatusRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// This update is bound to POST, not PUT, so a PUT to
    /// UpdateKnowledgeBasePostLastRateValueCondition/{id} finds no action. Clients and any
    /// generated API descriptions must use POST here, although the id and body bind as in the PUT
    /// updates.
    /// </summary>
    [HttpPost("UpdateKnowledgeBasePostLastRateValueCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateKnowledgeBasePostLastRateValueConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateKnowledgeBasePostDateDifferenceCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateKnowledgeBasePostDateDifferenceConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueLastCommentAuthorEmailRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastCommentAuthorEmailRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// The LastStatusChangeAuthor update route ends in Condition while its create route ends in
    /// RuleCondition; clients need each template as written.
    /// </summary>
    [HttpPut("UpdateIssueLastStatusChangeAuthorCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueLastStatusChangeAuthorConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateIssueAllTaskTemplatesDoneRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAllTaskTemplatesDoneRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// The external-issue flag and Document department updates return through UpdateResult, like
    /// most actions in this part of the region.
    /// </summary>
    [HttpPut("UpdateIssueIsInJiraRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueIsInJiraRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    [HttpPut("UpdateDocumentDepartmentCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateDocumentDepartmentConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return UpdateResult(result);
    }
    /// <summary>
    /// From here to the end of the region, each update returns through CreateResult. The three
    /// updates just below it also have create routes ending in RuleCondition while their update
    /// routes end in Condition.
    /// </summary>
    [HttpPut("UpdateJiraIssuePriorityCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateJiraIssuePriorityConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPut("UpdateJiraIssueStatusCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateJiraIssueStatusConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPut("UpdateJiraIssueProjectCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateJiraIssueProjectRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPut("UpdateIssuePersonHasAnySubordinatesRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssuePersonHasAnySubordinatesRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPut("UpdateIssueRelatedPersonIsAbsentRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueRelatedPersonIsAbsentRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The UserGroupExistsWithMembers create route ends in RuleCondition, while this update route
    /// ends in Condition. The command type here also lacks the Rule infix.
    /// </summary>
    [HttpPut("UpdateUserGroupExistsWithMembersCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateUserGroupExistsWithMembersConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPut("UpdateSubscriptionTimeRemainingCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateSubscriptionTimeRemainingConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The update template matches its create route apart from the verb prefix, and the command
    /// keeps the RuleCondition infix.
    /// </summary>
    [HttpPut("UpdateIssueHttpRequestHistoryStatusCodeRuleCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueHttpRequestHistoryStatusCodeRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    [HttpPut("UpdateIssueAttributeValueExistsInContextCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssueAttributeValueExistsInContextRuleConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// The PreviousStatus create route ends in RuleCondition while this update route ends in
    /// Condition. The command type follows the shorter update naming.
    /// </summary>
    [HttpPut("UpdateIssuePreviousStatusCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateIssuePreviousStatusConditionCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// Last update action. It binds its command as c, and its response comes from CreateResult like
    /// the updates above it.
    /// </summary>
    [HttpPut("UpdateAssetOrganizationalStructureCondition/{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] UpdateAssetOrganizationalStructureConditionCommand c)
    {
      var result = await _mediator.Send(c);
      return CreateResult(result);
    }

    #endregion
    /// <summary>
    /// Creates a link between two conditions rather than a condition of its own. It sends a command
    /// from the Common commands namespace, and its response goes through CreateResult like the
    /// condition creates.
    /// </summary>
    [HttpPost("CreateConditionConditionRelation")]
    public virtual async Task<IActionResult> CreateConditionConditionRelation([FromBody] CreateConditionConditionRelationCommand command)
    {
      var result = await _mediator.Send(command);
      return CreateResult(result);
    }
    /// <summary>
    /// One DELETE route, api/HelpDesk/RuleConditionDefinitions/{id}, serves every condition kind
    /// created above, because the handler receives no condition type. A non-Guid segment fails
    /// route binding and yields a 400 under [ApiController].
    /// </summary>
    [HttpDelete("{id}")]
    public virtual async Task<IActionResult> Delete(Guid id)
    {
      // The command is built on the server from the route value instead of being read from a body.
      // Only Id is assigned; any other property of the command keeps its default value.
      var command = new RemoveRuleConditionDefinitionCommand() { Id = id };
      // Like the other actions, this awaits the handler resolved for the remove command's type. A
      // failure there propagates uncaught from this method.
      var result = await _mediator.Send(command);
      // DeleteResult is the third base-controller response helper, used only by this action here.
      // It decides how the remove handler's result maps to a status code.
      return DeleteResult(result);
    }
  }
}

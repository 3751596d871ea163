/*
 * Serves the console screens for the user conditions inside a user conditional group: a Kendo grid
 * list, choosing a condition type, empty and filled-in condition forms, and create, update and
 * remove. Each condition type has its own parameters view model derived from
 * BaseConditionParamsVM. The actions pick that subtype from a UserConditionType value, or, when
 * editing a stored definition, from the text of its left operand. Writes map the view model into a
 * type-specific command with AutoMapper, copy the type's own fields by hand, and send the command
 * through apiContext.UserConditionDefinitionClient. Validation and API errors become ModelState
 * entries and a re-rendered partial. The WithNoSave actions only validate and echo the model as
 * JSON, and Edit can rebuild a form from such echoed JSON.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using DNTCaptcha.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions;
using Pelbefen.Web.Console.Services;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// apiContext and mapper are not declared here; they come through the base constructor call and
    /// are used by every action that reads or writes conditions.
    /// </summary>
    public class UserConditionDefinitionsController : BaseHorizonController
    {
        /// <summary>
        /// Used for the condition-type lists and for the type-specific validation messages in
        /// Create, GetConditionTypes and both SelectType actions.
        /// </summary>
        private readonly IStringLocalizer<UserConditionDefinitionsController> localizer;
        /// <summary>
        /// Used only by the Edit POST, which localizes its type-specific validation messages with
        /// the shared resource instead of this controller's own.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;

        /*Ctor*/
        public UserConditionDefinitionsController(ApiContext apiContext, IStringLocalizer<UserConditionDefinitionsController> localizer, IStringLocalizer<SharedResource> sharedLocalizer, NotificationService notificationService, IMapper mapper)
            : base(apiContext, notificationService, mapper)
        {
            this.localizer = localizer;
            this.sharedLocalizer = sharedLocalizer;
        }

        /// <summary>
        /// This action list all user condition definitions of a specified user conditional group
        /// </summary>
        /// <param name="request"></param>
        /// <param name="conditionalGroupId"></param>
        /// <returns></returns>
        [MarkedAsSecured]
        public async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, Guid? conditionalGroupId)
        {
            // Any one of the three SLA condition permissions is enough to read the list. Only here
            // does the remove permission on its own give access; the form actions below accept
            // only preview or full access.
            if (!User.HasPermission(PermissionCode.AccessToPreviewSLAConditionList) &&
                !User.HasPermission(PermissionCode.FullAccessToSLAConditions) &&
                !User.HasPermission(PermissionCode.PossibilityToRemoveSLACondition))
                return Forbid();

            // A group id must be supplied: .Value on a null Guid? throws
            // InvalidOperationException, and no catch in this action handles it.
            List<UserConditionDefinitionDto> data = await apiContext.UserConditionDefinitionClient.GetAllRelatedToGroup(conditionalGroupId!.Value);
            // ToDataSourceResult applies the grid request's paging, sorting and filtering to the
            // fetched list and maps each DTO to UserConditionDefinitionVM with the selector, so
            // the grid receives view models and not DTOs.
            DataSourceResult result = data.ToDataSourceResult(request, attr => { return mapper.Map<UserConditionDefinitionVM>(attr); });
            return Json(result);
        }

        /// <summary>
        /// This method loads the partial view of a new condition
        /// </summary>
        /// <param name="conditionTypeId">type of condition being created</param>
        /// <param name="conditionalGroupId">parent group id of the condition</param>
        /// <returns></returns>
        [MarkedAsSecured]
        public IActionResult LoadConditionPartial(UserConditionType conditionTypeId, Guid? conditionalGroupId)
        {
            // Unlike All, the remove permission alone does not open a form. Preview or full access
            // is required.
            if (!User.HasPermission(PermissionCode.AccessToPreviewSLAConditionList) &&
                !User.HasPermission(PermissionCode.FullAccessToSLAConditions))
                return Forbid();

            // Builds an empty parameters model of the subtype that matches the requested type, so
            // the shared editor binds the right fields. The job title, department and location
            // models start with one empty string ([""]), while organizational structures and
            // companies start with empty lists ([]). Any other value throws ArgumentException, and
            // this action does not catch it.
            BaseConditionParamsVM model = conditionTypeId switch
            {
                UserConditionType.UserHasRole => new UserHasRoleConditionParamsVM(),
                UserConditionType.UserHasGroup => new UserHasGroupConditionParamsVM(),
                UserConditionType.UserFromOrganization => new UserFromOrganizationConditionParamsVM(),
                UserConditionType.UserFromOrganizationBitAttribute => new UserFromOrganizationBitAttributeConditionParamsVM(),
                UserConditionType.UserFromOrganizationNumericAttribute => new UserFromOrganizationNumericAttributeConditionParamsVM(),
                UserConditionType.UserFromOrganizationDictionaryAttribute => new UserFromOrganizationDictionaryAttributeConditionParamsVM(),
                UserConditionType.IsUser => new IsUserConditionParamsVM(),
                UserConditionType.UserHasJobTitle => new UserHasJobTitleConditionParamsVM() { JobTitles = [""] },
                UserConditionType.UserIsAgent => new UserIsAgentConditionParamsVM(),
                UserConditionType.UserHasSubordinates => new UserHasSubordinatesConditionParamsVM(),
                UserConditionType.UserWithBitAttributeValue => new UserWithBitAttributeValueConditionParamsVM(),
                UserConditionType.UserFromDepartment => new UserFromDepartmentConditionParamsVM() { Departments = [""] },
                UserConditionType.UserFromLocation => new UserFromLocationConditionParamsVM() { Locations = [""] },
                UserConditionType.UserFromOrganizationalStructure => new UserFromOrganizationalStructureConditionParamsVM() { OrganizationalStructureIds = [] },
                UserConditionType.UserFromCompany => new UserFromCompanyConditionParamsVM() { Companies = [] },
                UserConditionType.UserIsManagerOfAnyLocationStructure =>
                    new UserIsManagerOfAnyLocationStructureConditionParamsVM(),
                UserConditionType.UserIsManagerOfAnyOrganizationalStructure =>
                    new UserIsManagerOfAnyOrganizationalStructureConditionParamsVM(),
                _ => throw new ArgumentException("Invalid condition type")
            };

            // Links the new condition to its parent group; a null id stays null.
            model.UserConditionalGroupId = conditionalGroupId;
            // The editable partial name travels inside the model, and the response below renders
            // that same partial.
            model.ContentPartialViewName = "UserConditionDefinitions/EditableUserCondition";

            // Passes the view name explicitly, so the response is the editable condition partial
            // itself and not a view resolved from the action name.
            return PartialView(model.ContentPartialViewName, model);
        }

        /// <summary>
        /// This method loads create new condition definition partial view
        /// </summary>
        /// /// <param name="conditionTypeId">Condition type id</param>
        /// /// <param name="conditionalGroupId">User conditional group id</param>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.FullAccessToSLAConditions)]
        public async Task<IActionResult> Create(UserConditionType conditionTypeId, Guid? conditionalGroupId)
        {
            // Same mapping as LoadConditionPartial, plus UserEmailAddress. Other values throw
            // ArgumentException.
            BaseConditionParamsVM model = conditionTypeId switch
            {
                UserConditionType.UserHasRole => new UserHasRoleConditionParamsVM(),
                UserConditionType.UserHasGroup => new UserHasGroupConditionParamsVM(),
                UserConditionType.UserFromOrganization => new UserFromOrganizationConditionParamsVM(),
                UserConditionType.UserFromOrganizationBitAttribute => new UserFromOrganizationBitAttributeConditionParamsVM(),
                UserConditionType.UserFromOrganizationNumericAttribute => new UserFromOrganizationNumericAttributeConditionParamsVM(),
                UserConditionType.UserFromOrganizationDictionaryAttribute => new UserFromOrganizationDictionaryAttributeConditionParamsVM(),
                UserConditionType.IsUser => new IsUserConditionParamsVM(),
                UserConditionType.UserHasJobTitle => new UserHasJobTitleConditionParamsVM() { JobTitles = [""] },
                UserConditionType.UserIsAgent => new UserIsAgentConditionParamsVM(),
                UserConditionType.UserHasSubordinates => new UserHasSubordinatesConditionParamsVM(),
                UserConditionType.UserWithBitAttributeValue => new UserWithBitAttributeValueConditionParamsVM(),
                UserConditionType.UserFromDepartment => new UserFromDepartmentConditionParamsVM() { Departments = [""] },
                UserConditionType.UserFromLocation => new UserFromLocationConditionParamsVM() { Locations = [""] },
                UserConditionType.UserFromOrganizationalStructure => new UserFromOrganizationalStructureConditionParamsVM() { OrganizationalStructureIds = [] },
                UserConditionType.UserFromCompany => new UserFromCompanyConditionParamsVM() { Companies = [] },
                UserConditionType.UserIsManagerOfAnyLocationStructure =>
                    new UserIsManagerOfAnyLocationStructureConditionParamsVM(),
                UserConditionType.UserIsManagerOfAnyOrganizationalStructure =>
                    new UserIsManagerOfAnyOrganizationalStructureConditionParamsVM(),
                UserConditionType.UserEmailAddress =>
                    new UserEmailAddressConditionParamsVM(),
                _ => throw new ArgumentException("Invalid condition type")
            };

            // Null is kept when the form is opened without a group.
            model.UserConditionalGroupId = conditionalGroupId;
            model.ContentPartialViewName = "UserConditionDefinitions/EditableUserCondition";

            // PartialView(model) resolves the view from the action name (Create). The editable
            // partial name is carried in ContentPartialViewName for that view to use.
            return PartialView(model);
        }

        /// <summary>
        /// This method is used to create new condition entity
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToSLAConditions)]
        public async Task<IActionResult> Create(BaseConditionParamsVM model)
        {
            // Type-specific checks write their errors into ModelState before the IsValid test. Any
            // error they add stops the request before the API call and re-renders the form.
            if (model is IErrorModelApplicable ema) ema.ApplyModelErrors(this.ModelState, localizer);
            try
            {
                // Failing validation returns the failed-create partial as JSON. The view name is
                // reset so the re-rendered content is the editable condition form again.
                if (!ModelState.IsValid)
                {
                    model.ContentPartialViewName = "UserConditionDefinitions/EditableUserCondition";
                    return await JsonNotSucceedCreatePartial(model);
                }

                // Stays null until the branch matching ConditionType sends a command.
                ApiResponse? postResult = null;

                // Each branch maps the common fields with AutoMapper into that type's create
                // command, then copies the type's own fields by casting model to its subtype. The
                // cast relies on the binder having produced the subtype that matches
                // ConditionType; a mismatch throws InvalidCastException, and the catch below
                // reports it.
                if (model.ConditionType is (int)UserConditionType.UserHasRole)
                {
                    var createCommand = mapper.Map<CreateUserHasRoleUserConditionDefinitionCommand>(model);
                    // For example, a role condition posted with two RoleIds sends the same two ids
                    // in the command.
                    createCommand.RoleIds = ((UserHasRoleConditionParamsVM)model).RoleIds;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserHasGroup)
                {
                    var createCommand = mapper.Map<CreateUserHasGroupUserConditionDefinitionCommand>(model);
                    createCommand.UserGroupIds = ((UserHasGroupConditionParamsVM)model).UserGroupIds;
                    // Both the group id list and the name pattern are sent, whichever of the two
                    // the form filled.
                    createCommand.UserGroupNameRegex = ((UserHasGroupConditionParamsVM)model).UserGroupNameRegex;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganization)
                {
                    var createCommand = mapper.Map<CreateUserFromOrganizationUserConditionDefinitionCommand>(model);
                    createCommand.OrganizationIds = ((UserFromOrganizationConditionParamsVM)model).OrganizationIds;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganizationBitAttribute)
                {
                    var createCommand =
                        mapper.Map<CreateUserFromOrganizationBitAttributeUserConditionDefinitionCommand>(
                            model);
                    // The organization bit attribute condition needs both the attribute id and the
                    // value to compare against.
                    createCommand.Value = ((UserFromOrganizationBitAttributeConditionParamsVM)model).Value;
                    createCommand.AttributeDefinitionId = ((UserFromOrganizationBitAttributeConditionParamsVM)model)
                        .AttributeDefinitionId;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganizationNumericAttribute)
                {
                    var createCommand =
                        mapper.Map<CreateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand>(
                            model);
                    // The numeric attribute condition sends its threshold together with the
                    // attribute it applies to.
                    createCommand.ThresholdValue = ((UserFromOrganizationNumericAttributeConditionParamsVM)model)
                        .ThresholdValue;
                    createCommand.AttributeDefinitionId = ((UserFromOrganizationNumericAttributeConditionParamsVM)model)
                        .AttributeDefinitionId;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganizationDictionaryAttribute)
                {
                    var createCommand =
                        mapper.Map<CreateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand>(
                            model);
                    // Dictionary values are sent as posted. The Edit GET turns stored entries into
                    // dictionary entry ids before showing them, so a form reopened from storage
                    // posts ids.
                    createCommand.DictionaryValues = ((UserFromOrganizationDictionaryAttributeConditionParamsVM)model)
                        .DictionaryValues;
                    createCommand.AttributeDefinitionId = ((UserFromOrganizationDictionaryAttributeConditionParamsVM)model)
                        .AttributeDefinitionId;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.IsUser)
                {
                    var createCommand = mapper.Map<CreateHasUserUserConditionDefinitionCommand>(model);
                    // The IsUser type is sent as CreateHasUserUserConditionDefinitionCommand,
                    // carrying the selected user ids.
                    createCommand.UserIds = ((IsUserConditionParamsVM)model).UserIds;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserHasJobTitle)
                {
                    var createCommand = mapper.Map<CreateUserHasJobTitleUserConditionDefinitionCommand>(model);
                    // Only the first element of JobTitles is used, split on ';'. For example,
                    // ["Manager;Engineer"] becomes ["Manager","Engineer"], and the untouched [""]
                    // from the empty form becomes [""]. A null list or a null first element yields
                    // an empty list.
                    createCommand.JobTitles = (((UserHasJobTitleConditionParamsVM)model).JobTitles?[0]?.Split(";")
                        ?.ToList()) ?? new List<string>();
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserIsAgent)
                {
                    var createCommand = mapper.Map<CreateUserIsAgentUserConditionDefinitionCommand>(model);
                    // The agent flag is copied as posted.
                    createCommand.UserIsAgent = ((UserIsAgentConditionParamsVM)model).UserIsAgent;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserWithBitAttributeValue)
                {
                    var createCommand = mapper.Map<CreateUserWithBitAttributeValueConditionDefinitionCommand>(model);
                    // This bit attribute belongs to the user and not to an organization; the
                    // attribute id and value are both copied.
                    createCommand.AttributeDefinitionId = ((UserWithBitAttributeValueConditionParamsVM)model).AttributeDefinitionId;
                    createCommand.Value = ((UserWithBitAttributeValueConditionParamsVM)model).Value;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserHasSubordinates)
                {
                    var createCommand = mapper.Map<CreateUserHasSubordinatesUserConditionDefinitionCommand>(model);
                    // The subordinates flag is copied as posted.
                    createCommand.UserHasSubordinates = ((UserHasSubordinatesConditionParamsVM)model).UserHasSubordinates;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromDepartment)
                {
                    var createCommand = mapper.Map<CreateUserFromDepartmentUserConditionDefinitionCommand>(model);
                    // Departments are sent as the posted list, without the ';' splitting used for
                    // job titles. For example, ["A;B"] stays one entry.
                    createCommand.Departments = ((UserFromDepartmentConditionParamsVM)model).Departments;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromLocation)
                {
                    var createCommand = mapper.Map<CreateUserFromLocationUserConditionDefinitionCommand>(model);
                    // Locations, like departments, are sent as the posted list without splitting.
                    createCommand.Locations = ((UserFromLocationConditionParamsVM)model).Locations;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganizationalStructure)
                {
                    var createCommand =
                        mapper.Map<CreateUserFromOrganizationalStructureUserConditionDefinitionCommand>(
                            model);
                    // Structure ids are sent as posted; the empty form starts with [].
                    createCommand.OrganizationalStructureIds = ((UserFromOrganizationalStructureConditionParamsVM)model)
                        .OrganizationalStructureIds;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromCompany)
                {
                    var createCommand =
                        mapper.Map<CreateUserFromCompanyUserConditionDefinitionCommand>(
                            model);
                    // Companies are sent as posted; the empty form starts with [].
                    createCommand.Companies = ((UserFromCompanyConditionParamsVM)model)
                        .Companies;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserIsManagerOfAnyLocationStructure)
                {
                    var createCommand =
                        mapper.Map<CreateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand>(
                            model);
                    // The location manager flag is copied as posted.
                    createCommand.UserIsManagerOfAnyLocationStructure =
                        ((UserIsManagerOfAnyLocationStructureConditionParamsVM)model).UserIsManagerOfAnyLocationStructure;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserIsManagerOfAnyOrganizationalStructure)
                {
                    var createCommand =
                        mapper.Map<CreateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand>(
                            model);
                    // The organizational structure manager flag is copied as posted.
                    createCommand.UserIsManagerOfAnyOrganizationalStructure =
                        ((UserIsManagerOfAnyOrganizationalStructureConditionParamsVM)model)
                        .UserIsManagerOfAnyOrganizationalStructure;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }
                else if (model.ConditionType is (int)UserConditionType.UserEmailAddress)
                {
                    var createCommand =
                        mapper.Map<CreateUserEmailAddressUserConditionDefinitionCommand>(
                            model);
                    // The email condition carries a single Value.
                    createCommand.Value = ((UserEmailAddressConditionParamsVM)model).Value;
                    postResult = await apiContext.UserConditionDefinitionClient.CreateAsync(createCommand);
                }

                // Creation counts as successful only on 201 Created.
                if (postResult!.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    // Copies the errors from the API response into ModelState.
                    ApplyModelErrors(postResult!);

                    // Failure is returned only when those API errors leave ModelState invalid.
                    // Otherwise execution falls through to the success reply.
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedCreatePartial(model);
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception message is stored under the empty key, so it shows as a
                // model-level error and not on a field.
                ModelState.AddModelError("", exc.Message);
                // Resetting the view name makes the returned partial the editable condition form
                // again.
                model.ContentPartialViewName = "UserConditionDefinitions/EditableUserCondition";
                return await JsonNotSucceedCreatePartial(model);
            }

            // The client receives only a success flag and no id or entity.
            return Json(new { success = true });
        }

        /// <summary>
        /// This method is used to create new condition entity without saving data to database
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IActionResult> CreateWithNoSave(BaseConditionParamsVM model)
        {
            // No type-specific ApplyModelErrors runs here, so only errors from model binding block
            // the reply.
            if (!ModelState.IsValid)
            {
                model.ContentPartialViewName = "UserConditionDefinitions/EditableUserCondition";
                return await JsonNotSucceedCreatePartial(model);
            }
            // Each call issues a new id, so two submissions of the same form give two different
            // ids. The client can use the id to tell unsaved conditions apart.
            model.Id = Guid.NewGuid();
            // The whole model, including the new id, goes back as JSON. Edit can later receive it
            // as a string and rebuild the form from it.
            return Json(new { success = true, model = model });
        }

        /// <summary>
        /// This method returns view for user condition edit/read 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.FullAccessToSLAConditions)]
        public async Task<IActionResult> Edit(Guid id, string? model)
        {
            // The branches below assign vm, and the view name is set on it before rendering.
            BaseConditionParamsVM? vm = default(BaseConditionParamsVM);

            UserConditionDefinitionDto userConditionDefinition;
            // Set only on the JSON path. On the API path it stays null, and comparing null with an
            // int in the branches below is false.
            int? conditionType = default(int?);
            // The literal text "null" is treated like an absent model, so the definition is loaded
            // from the API by id.
            if (!String.IsNullOrEmpty(model) && model != "null")
            {
                // Parses the echoed model dynamically; ConditionType is read from its JSON
                // property of that name.
                dynamic parsedObject = JsonConvert.DeserializeObject(model);
                conditionType = parsedObject.ConditionType;
                // A DTO is built from the JSON instead of being fetched. LeftOperandValue is
                // empty, and "".Contains(...) is false for every pattern below, so the branch is
                // chosen by conditionType alone. The whole JSON string is placed in
                // RightOperandValue for the view model constructor.
                userConditionDefinition = new UserConditionDefinitionDto
                {
                    Id = ((Guid?)parsedObject.Id).GetValueOrDefault(),
                    Name = parsedObject.Name,
                    Description = parsedObject.Description,
                    Operator = parsedObject.Operator,
                    LeftOperandValue = "",
                    RightOperandValue = model
                };
            }
            else userConditionDefinition = await apiContext.UserConditionDefinitionClient.GetAsync(id);

            // A stored definition is recognized by a marker inside its left operand, and the first
            // branch that matches wins. A new pattern that contains an earlier pattern as a
            // substring would never be reached, so order matters.
            if (userConditionDefinition.LeftOperandValue.Contains("User.AssignedRoles.Any.Id") || conditionType == (int)UserConditionType.UserHasRole)
            {
                vm = new UserHasRoleConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.AssignedUserGroups.Any.Id") || conditionType == (int)UserConditionType.UserHasGroup)
            {
                vm = new UserHasGroupConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.Organizations.Any.Id") || conditionType == (int)UserConditionType.UserFromOrganization)
            {
                vm = new UserFromOrganizationConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.Organizations.WithBitAttributeValue") || conditionType == (int)UserConditionType.UserFromOrganizationBitAttribute)
            {
                vm = new UserFromOrganizationBitAttributeConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.Organizations.WithNumericAttributeValue") || conditionType == (int)UserConditionType.UserFromOrganizationNumericAttribute)
            {
                vm = new UserFromOrganizationNumericAttributeConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.Organizations.WithDictionaryAttributeValue") || conditionType == (int)UserConditionType.UserFromOrganizationDictionaryAttribute)
            {
                vm = new UserFromOrganizationDictionaryAttributeConditionParamsVM(userConditionDefinition);
                // The as-cast exposes DictionaryValues and AttributeDefinitionId for the id
                // conversion below.
                var converted = vm as UserFromOrganizationDictionaryAttributeConditionParamsVM;
                // All attribute definitions of the structures module are loaded, with their
                // attributes, to find out whether the chosen attribute is dictionary-backed and
                // which dictionary it uses.
                var allAttributeDefinitions = await apiContext.FormAttributeClient.WithAttributes()
                    .GetAllAsync(MHModule.Structures);

                // Finds the attribute definition whose id matches the one stored in the condition.
                var attr = allAttributeDefinitions
                    .FirstOrDefault(c => c.Attribute.Id == converted.AttributeDefinitionId)?.Attribute;

                // Only dictionary-typed attributes are converted. For any other data type the
                // stored values are shown as they are.
                if (attr.DataType == AttributeDataType.DictionaryValue)
                {
                    // DictionaryDefinitionId is expected whenever the data type is
                    // DictionaryValue. The dictionary comes from the cached client and not from a
                    // fresh API read.
                    var dictionary = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId!.Value);

                    // Each stored value is replaced by the id of the dictionary entry whose Value
                    // or id equals it (the editor stores ids, which the condition reads). Values
                    // with no matching entry are dropped, and the result follows dictionary order
                    // rather than stored order. For example, if the stored values are ["B","A"]
                    // and the dictionary is [A→id1, B→id2], the result is ["id1","id2"].
                    converted.DictionaryValues =
                        dictionary.Values.Where(v => converted.DictionaryValues.Any(d => d == v.Value || d == v.Id.ToString()))
                            .Select(c => c.Id.ToString()).ToList();
                }
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.Id") || conditionType == (int)UserConditionType.IsUser)
            {
                // "User.Id" is tested only after the role, group and organization markers, and
                // those markers all end in ".Id" without containing "User.Id".
                vm = new IsUserConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("LoggedUser.JobTitle.Any") || conditionType == (int)UserConditionType.UserHasJobTitle)
            {
                // The job title, department, location, structure and company markers all start
                // with "LoggedUser.", unlike the "User." markers used by the other types.
                vm = new UserHasJobTitleConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("LoggedUser.Department.Any") || conditionType == (int)UserConditionType.UserFromDepartment)
            {
                vm = new UserFromDepartmentConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("LoggedUser.Location.Any") || conditionType == (int)UserConditionType.UserFromLocation)
            {
                vm = new UserFromLocationConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("LoggedUser.OrganizationalStructure.Any") || conditionType == (int)UserConditionType.UserFromOrganizationalStructure)
            {
                vm = new UserFromOrganizationalStructureConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("LoggedUser.Company.Any") || conditionType == (int)UserConditionType.UserFromCompany)
            {
                vm = new UserFromCompanyConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.IsAgent") || conditionType == (int)UserConditionType.UserIsAgent)
            {
                vm = new UserIsAgentConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.WithBitAttributeValue") || conditionType == (int)UserConditionType.UserWithBitAttributeValue)
            {
                vm = new UserWithBitAttributeValueConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.HasSubordinates") || conditionType == (int)UserConditionType.UserHasSubordinates)
            {
                vm = new UserHasSubordinatesConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.IsManagerOfAnyLocationStructure") || conditionType == (int)UserConditionType.UserIsManagerOfAnyLocationStructure)
            {
                vm = new UserIsManagerOfAnyLocationStructureConditionParamsVM(userConditionDefinition);
            }
            else if (userConditionDefinition.LeftOperandValue.Contains("User.IsManagerOfAnyOrganizationalStructure") || conditionType == (int)UserConditionType.UserIsManagerOfAnyOrganizationalStructure)
                vm = new UserIsManagerOfAnyOrganizationalStructureConditionParamsVM(userConditionDefinition);
            else if (userConditionDefinition.LeftOperandValue.Contains("User.EmailAddress") || conditionType == (int)UserConditionType.UserEmailAddress)
                vm = new UserEmailAddressConditionParamsVM(userConditionDefinition);
            // Sets the editable partial name on the chosen model for the view to render.
            vm!.ContentPartialViewName = "UserConditionDefinitions/EditableUserCondition";

            // The view is resolved from the action name (Edit), as in the Create GET.
            return PartialView(vm);
        }

        /// <summary>
        /// This method handles edit user condition definition
        /// </summary>
        /// <param name="model">User condition definition view model</param>
        /// <returns></returns>
        [HttpPost]
        [AuthorizePolice(PermissionCode.FullAccessToSLAConditions)]
        public async Task<IActionResult> Edit(BaseConditionParamsVM model)
        {
            // Same validation step as in Create, but messages come from the shared localizer.
            if (model is IErrorModelApplicable ema) ema.ApplyModelErrors(this.ModelState, sharedLocalizer);

            try
            {
                // Invalid input returns the failed-edit partial as JSON, and no update is sent.
                if (!ModelState.IsValid)
                {
                    model.ContentPartialViewName = "UserConditionDefinitions/EditableUserCondition";
                    return await JsonNotSucceedEditPartial(model);
                }

                // Unlike create, the update reply is typed with the updated DTO. Only its status
                // code is read here.
                ApiResponse<UserConditionDefinitionDto>? apiResult = null;

                // Each branch mirrors the matching create branch with the Update command, and the
                // id is passed separately. The branches are in a different order, which does not
                // matter because each tests a distinct type.
                if (model.ConditionType is (int)UserConditionType.UserHasRole)
                {
                    var updateCommand = mapper.Map<UpdateUserHasRoleUserConditionDefinitionCommand>(model);
                    updateCommand.RoleIds = ((UserHasRoleConditionParamsVM)model).RoleIds;
                    // The model must carry its Id. A null Id throws InvalidOperationException at
                    // .Value, and the catch below turns it into a form error.
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserWithBitAttributeValue)
                {
                    var updateCommand = mapper.Map<UpdateUserWithBitAttributeValueConditionDefinitionCommand>(model);
                    updateCommand.AttributeDefinitionId = ((UserWithBitAttributeValueConditionParamsVM)model).AttributeDefinitionId;
                    updateCommand.Value = ((UserWithBitAttributeValueConditionParamsVM)model).Value;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserHasGroup)
                {
                    var updateCommand = mapper.Map<UpdateUserHasGroupUserConditionDefinitionCommand>(model);
                    updateCommand.UserGroupIds = ((UserHasGroupConditionParamsVM)model).UserGroupIds;
                    updateCommand.UserGroupNameRegex = ((UserHasGroupConditionParamsVM)model).UserGroupNameRegex;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganization)
                {
                    var updateCommand = mapper.Map<UpdateUserFromOrganizationUserConditionDefinitionCommand>(model);
                    updateCommand.OrganizationIds = ((UserFromOrganizationConditionParamsVM)model).OrganizationIds;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganizationBitAttribute)
                {
                    var updateCommand = mapper.Map<UpdateUserFromOrganizationBitAttributeUserConditionDefinitionCommand>(model);
                    updateCommand.Value = ((UserFromOrganizationBitAttributeConditionParamsVM)model).Value;
                    updateCommand.AttributeDefinitionId = ((UserFromOrganizationBitAttributeConditionParamsVM)model).AttributeDefinitionId;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganizationNumericAttribute)
                {
                    var updateCommand = mapper.Map<UpdateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand>(model);
                    updateCommand.ThresholdValue = ((UserFromOrganizationNumericAttributeConditionParamsVM)model).ThresholdValue;
                    updateCommand.AttributeDefinitionId = ((UserFromOrganizationNumericAttributeConditionParamsVM)model).AttributeDefinitionId;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganizationDictionaryAttribute)
                {
                    var updateCommand = mapper.Map<UpdateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand>(model);
                    updateCommand.DictionaryValues = ((UserFromOrganizationDictionaryAttributeConditionParamsVM)model).DictionaryValues;
                    updateCommand.AttributeDefinitionId = ((UserFromOrganizationDictionaryAttributeConditionParamsVM)model).AttributeDefinitionId;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.IsUser)
                {
                    var updateCommand = mapper.Map<UpdateHasUserUserConditionDefinitionCommand>(model);
                    updateCommand.UserIds = ((IsUserConditionParamsVM)model).UserIds;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserHasJobTitle)
                {
                    var updateCommand = mapper.Map<UpdateUserHasJobTitleUserConditionDefinitionCommand>(model);
                    // Same split as in create: ["Manager;Engineer"] becomes
                    // ["Manager","Engineer"], and a null list or null first element yields an
                    // empty list.
                    updateCommand.JobTitles = (((UserHasJobTitleConditionParamsVM)model).JobTitles?[0]?.Split(";")
                        ?.ToList()) ?? new List<string>();
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserIsAgent)
                {
                    var updateCommand = mapper.Map<UpdateUserIsAgentUserConditionDefinitionCommand>(model);
                    updateCommand.UserIsAgent = ((UserIsAgentConditionParamsVM)model).UserIsAgent;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserHasSubordinates)
                {
                    var updateCommand = mapper.Map<UpdateUserHasSubordinatesUserConditionDefinitionCommand>(model);
                    updateCommand.UserHasSubordinates = ((UserHasSubordinatesConditionParamsVM)model).UserHasSubordinates;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromLocation)
                {
                    var updateCommand = mapper.Map<UpdateUserFromLocationUserConditionDefinitionCommand>(model);
                    updateCommand.Locations = ((UserFromLocationConditionParamsVM)model).Locations;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromDepartment)
                {
                    var updateCommand = mapper.Map<UpdateUserFromDepartmentUserConditionDefinitionCommand>(model);
                    updateCommand.Departments = ((UserFromDepartmentConditionParamsVM)model).Departments;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromOrganizationalStructure)
                {
                    var updateCommand = mapper.Map<UpdateUserFromOrganizationalStructureConditionDefinitionCommand>(model);
                    updateCommand.OrganizationalStructureIds = ((UserFromOrganizationalStructureConditionParamsVM)model).OrganizationalStructureIds;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserFromCompany)
                {
                    var updateCommand = mapper.Map<UpdateUserFromCompanyUserConditionDefinitionCommand>(model);
                    updateCommand.Companies = ((UserFromCompanyConditionParamsVM)model).Companies;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserIsManagerOfAnyLocationStructure)
                {
                    var updateCommand = mapper.Map<UpdateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand>(model);
                    updateCommand.UserIsManagerOfAnyLocationStructure = ((UserIsManagerOfAnyLocationStructureConditionParamsVM)model).UserIsManagerOfAnyLocationStructure;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserIsManagerOfAnyOrganizationalStructure)
                {
                    var updateCommand = mapper.Map<UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand>(model);
                    updateCommand.UserIsManagerOfAnyOrganizationalStructure = ((UserIsManagerOfAnyOrganizationalStructureConditionParamsVM)model).UserIsManagerOfAnyOrganizationalStructure;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }
                else if (model.ConditionType is (int)UserConditionType.UserEmailAddress)
                {
                    var updateCommand = mapper.Map<UpdateUserEmailAddressUserConditionDefinitionCommand>(model);
                    updateCommand.Value = ((UserEmailAddressConditionParamsVM)model).Value;
                    apiResult = await apiContext.UserConditionDefinitionClient.UpdateAsync(updateCommand, model.Id!.Value);
                }

                // An update succeeds on 200 OK, while a create needs 201 Created.
                if (apiResult!.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // Copies the errors from the API response into ModelState.
                    ApplyModelErrors(apiResult!);

                    // Failure is returned only when the API errors leave ModelState invalid.
                    // Otherwise the success reply follows.
                    if (!ModelState.IsValid)
                    {
                        return await JsonNotSucceedEditPartial(model);
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception message becomes a model-level error shown on the re-rendered form.
                ModelState.AddModelError("", exc.Message);
                model.ContentPartialViewName = "UserConditionDefinitions/EditableUserCondition";
                return await JsonNotSucceedEditPartial(model);
            }

            // Only a success flag is returned; the client does not receive the updated DTO.
            return Json(new { success = true });
        }

        /// <summary>
        /// This method is used to edit a condition entity without saving data to database
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public async Task<IActionResult> EditWithNoSave(BaseConditionParamsVM model)
        {
            // Unlike CreateWithNoSave, no id is assigned and the view name is not reset. The
            // posted Id and view name go back unchanged.
            if (!ModelState.IsValid)
            {
                return await JsonNotSucceedEditPartial(model);
            }
            // Echoes the posted model so the client can replace its unsaved copy.
            return Json(new { success = true, model = model });
        }

        /// <summary>
        /// This action handles JSON request 
        /// </summary>
        /// <returns></returns>
        [MarkedAsSecured]
        public async Task<IActionResult> GetConditionTypes()
        {
            // Read access to the type list needs preview or full access.
            if (!User.HasPermission(PermissionCode.AccessToPreviewSLAConditionList) &&
                !User.HasPermission(PermissionCode.FullAccessToSLAConditions))
                return Forbid();

            // The type list is built from the controller localizer, so its labels follow the
            // request culture.
            SelectUserConditionTypeVM vm = new SelectUserConditionTypeVM(localizer);
            // Returns the type list as JSON data, while SelectType below renders it as a partial.
            return Json(vm);
        }

        /// <summary>
        /// This action returns select user condition type partial 
        /// </summary>
        /// <returns></returns>
        [MarkedAsSecured]
        public async Task<IActionResult> SelectType()
        {
            // Same permission rule as GetConditionTypes.
            if (!User.HasPermission(PermissionCode.AccessToPreviewSLAConditionList) &&
                !User.HasPermission(PermissionCode.FullAccessToSLAConditions))
                return Forbid();
            // Same localized type list as the JSON action, here rendered as the selection partial.
            SelectUserConditionTypeVM vm = new SelectUserConditionTypeVM(localizer);

            return PartialView(vm);
        }

        /// <summary>
        /// This action returns Json with type selected
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [MarkedAsSecured]
        public async Task<IActionResult> SelectType(SelectUserConditionTypeVM model)
        {
            // The POST repeats the permission check, because passing the GET does not authorize
            // the submission.
            if (!User.HasPermission(PermissionCode.AccessToPreviewSLAConditionList) &&
                !User.HasPermission(PermissionCode.FullAccessToSLAConditions))
                return Forbid();
            if (!ModelState.IsValid)
            {
                // On invalid input, a freshly built type list is rendered instead of the posted
                // model, so the user's choice is not kept.
                return await JsonNotSucceedPartial("SelectType", new SelectUserConditionTypeVM(localizer));
            }

            // Returns only the chosen type id.
            return Json(new { success = true, type = model.SelectedConditionTypeId });
        }

        /// <summary>
        /// This method handles remove request
        /// </summary>
        /// <param name="id">Entity id</param>
        /// <returns></returns>
        [AuthorizePolice(PermissionCode.PossibilityToRemoveSLACondition)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // The client's result is cast to HttpStatusCode below and compared.
            var result = await apiContext.UserConditionDefinitionClient.RemoveAsync(id);
            // Any status other than 204 No Content, including a missing or already removed entity,
            // becomes a plain 400 with no details.
            if ((System.Net.HttpStatusCode)result != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            // Success is passed back as 204, with no body.
            return NoContent();
        }
    }
}

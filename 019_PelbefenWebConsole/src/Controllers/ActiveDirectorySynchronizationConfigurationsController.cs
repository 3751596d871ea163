/*
 * Serves the web console's pages for directory synchronization configurations, passing every read
 * and write through the shared apiContext and turning DTOs into view models with the inherited
 * mapper. Index and All feed a Kendo grid. The Create and Edit GET actions build the form model,
 * and their POST actions validate it, send a command to the API and reply with JSON. On success
 * that JSON is only a flag; on failure it also carries the re-rendered form HTML. Every path that
 * renders the form reloads the role list first because the view needs it. Remove,
 * GetServerFieldMapping and GetOUSelectList are small endpoints that the grid and the form call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.DataSource.ActiveDirectory;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.CMDB.Role.Queries;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Controller built on BaseHorizonController, which supplies apiContext, mapper and the
    /// notification service that the constructor passes on.
    /// </summary>
    public class ActiveDirectorySynchronizationConfigurationsController : BaseHorizonController
    {
        /// <summary>
        /// Localizer used only to produce the model-level error raised when no OU remains selected
        /// on save.
        /// </summary>
        private readonly IStringLocalizer<ActiveDirectorySynchronizationConfigurationsController> _localizer;

        public ActiveDirectorySynchronizationConfigurationsController(
            ApiContext apiContext,
            NotificationService notifficationService,
            IMapper mapper,
            IStringLocalizer<ActiveDirectorySynchronizationConfigurationsController> localizer)
            : base(apiContext, notifficationService, mapper)
        {
            _localizer = localizer;
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewCIList)]
        public Task<IActionResult> Index(
            Guid? viewDefinitionId)
        {
            // Renders the grid page with an empty grid view model; rows are loaded separately
            // through All, and viewDefinitionId optionally selects a saved grid view.
            return GridResult(
                new DirectoryServiceSynchronizationConfigurationsGridVM(),
                viewDefinitionId);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewCIList)]
        public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request)
        {
            // Loads every configuration together with its domain controller and task scheduler
            // definition so the mapped grid rows can show them.
            var _config = await apiContext.ActiveDirectorySynchronizationConfigurations
                .WithDomainController()
                .WithTaskSchedulerDefinition()
                .GetAllAsync();

            var _viewModels = mapper.Map<List<DirectoryServiceSynchronizationConfigurationVM>>(_config);

            // Paging, sorting and filtering from the Kendo request are applied in memory to the
            // full mapped list, not by the API.
            var result = await _viewModels.ToDataSourceResultAsync(request);
            return Json(result);

        }

        [AuthorizePolice(PermissionCode.PossibilityToAddActiveDirectorySynchronizationConfiguration)]
        public async Task<IActionResult> Create()
        {
            // Builds a new configuration with defaults: the AD field mapping, an LDAP filter for
            // each object kind, which kinds synchronize, and how objects are identified.
            var _model = new DirectoryServiceSynchronizationConfigurationPageVM();
            _model.Config.FieldMapping = DirectoryServiceFieldMappingVM.CreateForAD();
            _model.Config.ObjectFilters.FilterOUs = "(objectCategory=organizationalUnit)";
            _model.Config.ObjectFilters.FilterUsers = "(&(objectCategory=person)(objectClass=user))";
            _model.Config.ObjectFilters.FilterComputers = "(objectCategory=computer)";
            _model.Config.ObjectFilters.FilterGroups = "(&(objectCategory=group)(objectClass=group))";
            _model.Config.ObjectFilters.FilterDomains = "(objectClass=domain)";
            _model.Config.ObjectFilters.FilterConfigurationItems = "(&(objectCategory=group)(objectClass=group))";
            // OUs, persons and workstations synchronize by default; user groups and configuration
            // items start switched off.
            _model.Config.ObjectsSynchronize.SynchronizeOUs = true;
            _model.Config.ObjectsSynchronize.SynchronizePersons = true;
            _model.Config.ObjectsSynchronize.SynchronizeUserGroups = false;
            _model.Config.ObjectsSynchronize.SynchronizeWorkstations = true;
            _model.Config.ObjectsSynchronize.SynchronizeConfigurationItems = false;

            // One identifier instance is assigned to all six object kinds, so until a form post
            // binds fresh objects they share the same reference.
            var _objectGUIDIdentifier = new DirectoryServiceIdentifyingPropertyVM
            {
                Name = "objectGUID",
                DataType = DirectoryServiceDataType.Guid,
            };

            _model.Config.ObjectsIdentification.IdentificationOUs = _objectGUIDIdentifier;
            _model.Config.ObjectsIdentification.IdentificationUsers = _objectGUIDIdentifier;
            _model.Config.ObjectsIdentification.IdentificationComputers = _objectGUIDIdentifier;
            _model.Config.ObjectsIdentification.IdentificationGroups = _objectGUIDIdentifier;
            _model.Config.ObjectsIdentification.IdentificationDomains = _objectGUIDIdentifier;
            _model.Config.ObjectsIdentification.IdentificationConfigurationItems = _objectGUIDIdentifier;

            // Roles are loaded after the defaults so the form can offer them.
            _model.UpdateUserRoles(await apiContext.Roles.GetAllAsync());

            return View(_model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddActiveDirectorySynchronizationConfiguration)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000L, ValueCountLimit = 10000, ValueLengthLimit = 40000000)]
        public async Task<IActionResult> Create(DirectoryServiceSynchronizationConfigurationPageVM model)
        {
            // The form's blank OU input posts an empty value, which stands for no OU.
            model.Config.IncludedOUs?.RemoveAll(string.IsNullOrEmpty);
            // After blank entries are removed, at least one OU must remain; for example, a post of
            // ["", ""] becomes an empty list and adds a form-wide error.
            if (model.Config.IncludedOUs == null || !model.Config.IncludedOUs.Any())
            {
                ModelState.AddModelError("", _localizer["No filters selected!"]);
            }

            // This check also catches model-binding and annotation errors, not only the missing-OU
            // error.
            if (!ModelState.IsValid)
            {
                model.UpdateUserRoles(await apiContext.Roles.GetAllAsync());
                // Returns the re-rendered form as HTML inside JSON so the client can replace the
                // form in place; success is false in every case except the final return.
                var _renderedView = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, html = _renderedView });
            }

            try
            {
                // Maps the posted view model into the API's create command.
                var _reqCommand = model.Config.GetCreateCommand(mapper);
                var _response = await apiContext
                    .ActiveDirectorySynchronizationConfigurations
                    .CreateAsync(_reqCommand);
                // Validation errors reported by the API are copied into ModelState, so the check
                // below treats them like local validation failures.
                _response.ApplyModelErrorsAsync(ModelState);

                if (!ModelState.IsValid)
                {
                    model.UpdateUserRoles(await apiContext.Roles.GetAllAsync());
                    var _renderedView = await this.RenderViewAsync("Create", model, true);
                    return Json(new { success = false, html = _renderedView });
                }

            }
            catch (Exception ex)
            {
                // Any exception from building the command or calling the API is shown to the user
                // as a form-wide error using its message.
                model.UpdateUserRoles(await apiContext.Roles.GetAllAsync());
                ModelState.AddModelError("", ex.Message);
                // Rebind the view with the current data
                var _renderedView = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, html = _renderedView });
            }

            // Reached only when the API call completed and left no model errors.
            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditActiveDirectorySynchronizationConfiguration)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // Fetches the stored configuration by id; the page view model constructor maps the DTO
            // into form fields.
            var _config = await apiContext.ActiveDirectorySynchronizationConfigurations
                .GetAsync(id);

            var _model = new DirectoryServiceSynchronizationConfigurationPageVM(_config, mapper);

            _model.UpdateUserRoles(await apiContext.Roles.GetAllAsync());

            return View(_model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditActiveDirectorySynchronizationConfiguration)]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 400000000L, ValueCountLimit = 100000, ValueLengthLimit = 400000000)]
        public async Task<IActionResult> Edit(DirectoryServiceSynchronizationConfigurationPageVM model)
        {
            // The form's blank OU input posts an empty value, which stands for no OU.
            model.Config.IncludedOUs?.RemoveAll(string.IsNullOrEmpty);
            // Applies the same OU rule as Create: an empty or all-blank list is rejected before
            // any API call.
            if (model.Config.IncludedOUs == null || !model.Config.IncludedOUs.Any())
            {
                ModelState.AddModelError("", _localizer["No filters selected!"]);
            }

            if (!ModelState.IsValid)
            {
                model.UpdateUserRoles(await apiContext.Roles.GetAllAsync());
                var _renderedView = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, html = _renderedView });

            }


            try
            {
                var _reqCommand = model.Config.GetUpdateCommand(mapper);
                var _response = await apiContext
                    .ActiveDirectorySynchronizationConfigurations
                    .UpdateAsync(_reqCommand, model.Config.Id!.Value);
                // API validation errors are merged into ModelState so the update path re-renders
                // the Edit form the same way the local checks do.
                _response.ApplyModelErrorsAsync(ModelState);

                if (!ModelState.IsValid)
                {
                    model.UpdateUserRoles(await apiContext.Roles.GetAllAsync());
                    var _renderedView = await this.RenderViewAsync("Edit", model, true);
                    return Json(new { success = false, html = _renderedView });
                }


            }
            catch (Exception ex)
            {
                // Same recovery as Create: the exception message becomes a form-wide error and the
                // form comes back with a fresh role list.
                ModelState.AddModelError("", ex.Message);
                model.UpdateUserRoles(await apiContext.Roles.GetAllAsync());

                // Rebind the view with the current data
                var _renderedView = await this.RenderViewAsync("Edit", model, true);
                return Json(new { success = false, html = _renderedView });
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveActiveDirectorySynchronizationConfiguration)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // The API result is cast to an HTTP status code; only 204 No Content counts as
            // success, and every other status is answered with 400 Bad Request.
            var _response = await apiContext.ActiveDirectorySynchronizationConfigurations
                .RemoveAsync(id);

            if ((HttpStatusCode)_response != HttpStatusCode.NoContent)
                return BadRequest();
            return NoContent();
        }

        [HttpGet]
        [MarkedAsNotSecured("Can expose app and ad internal settings", SecurityRisk.Medium)]
        public async Task<JsonResult> GetServerFieldMapping(int objectType)
        {
            // Target field names in Entity.Property form that the field-mapping editor can choose
            // from; the fixed list comes first, and custom attributes are appended after it.
            var _result = new List<string>{
                "OrganizationalUnit.Name",
                "OrganizationalUnit.Description",
                "OrganizationalUnit.ManagedBy",
                "OrganizationalUnit.IdentificationNumber",
                "Person.FirstName",
                "Person.LastName",
                "Person.DisplayName",
                "Person.IdentificationNumber",
                "Person.ThumbnailPhoto",
                "Person.Disabled",
                "OrganizationPerson.JobTitle",
                "OrganizationPerson.Department",
                "OrganizationPerson.Location",
                "OrganizationPerson.Company",
                "OrganizationPerson.Country",
                "OrganizationPerson.CostCenter",
                "OrganizationPerson.Manager",
                "OrganizationPerson.OrganizationalStructure",
                "UserLogin.Username",
                "UserLogin.EmailAddress",
                "UserLogin.DirectoryServiceDn",
                "UserLogin.Disabled",
                "Contact.Name",
                "Contact.EmailAddress",
                "Contact.ProxyEmailAddresses",
                "Contact.MobilePhone",
                "Contact.StationaryPhone",
                "Contact.AddressCity",
                "Contact.AddressStreet",
                "Contact.AddressZipCode",
                "Contact.Disabled",
                "Workstation.Name",
                "Workstation.DNSName",
                "Workstation.Description",
                "Workstation.LastLogon",
                "Workstation.OperatingSystem",
                "Workstation.OperatingSystemVersion",
                "Workstation.ManagedBy",
                "Workstation.OrganizationalStructure",
                "UserGroup.Name",
                "UserGroup.DisplayName",
                "UserGroup.Description",
                "UserGroup.ManagedBy",
                "UserGroup.OrganizationalStructure",
                "Domain.Name",
                "Domain.Description",
                "ConfigurationItem.Name",
                "ConfigurationItem.Description",
                "ConfigurationItem.ManagedBy",
            };

            // Every Person attribute definition from the Structures module is appended with a
            // "Person." prefix, whatever its kind.
            var _personAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(
                    MHModule.Structures,
                    BusinessObjectType.Person,
                    false
                );

            foreach (var _personAttribute in _personAttributes)
            {
                _result.Add("Person." + _personAttribute.Name);
            }

            var _contactAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(
                    MHModule.Structures,
                    BusinessObjectType.Contact,
                    false
                );

            foreach (var _contactAttribute in _contactAttributes)
            {
                // Only Contact attributes with no system attribute code are added; for example, a
                // definition named Nickname with a null code yields "Contact.Nickname", while one
                // with a code is skipped.
                if (_contactAttribute.SystemAttributeCode == null)
                {
                    _result.Add("Contact." + _contactAttribute.Name);
                }
            }

            return Json(_result);
        }

        [HttpGet]
        [AuthorizePolice(PermissionCode.AccessToPreviewActiveDirectorySynchronizationConfigurationList)]
        public async Task<SelectList> GetOUSelectList(Guid domainControllerId)
        {
            // Requests the directory tree of the given domain controller from the API.
            var _response = await apiContext.ActiveDirectory
                .GetOrganizationalStructure(null, domainControllerId, false, false);

            Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode.DirectoryNodeDto _dto = _response;

            // Only the root's children are mapped, so the root itself is left out; SelectRecursive
            // over Childs flattens nested OUs into one list, and each item uses the distinguished
            // name as both its value and its text.
            var _result = mapper.Map<List<DirectoryNodeVM>>(_dto.Childs)
                .SelectRecursive(x => x.Childs)
                .Select(x => new SelectListItem(x.DistinguishedName, x.DistinguishedName));

            // "Value" and "Text" name the SelectListItem properties that the list reads for each
            // option's value and label.
            var _selectList = new SelectList(_result, "Value", "Text");
            return _selectList;
        }

    }
}

/*
 * Serves the admin screens for attribute definitions of one business object type. Lists go back as
 * JSON, either as a paged Kendo grid result or as a plain list. Create and Edit forms are partial
 * views whose posts answer JSON with a success flag, and with the re-rendered view when they fail.
 * Other actions assign attributes to forms, save a form's attribute layout and tab order, remove
 * definitions or form attributes, and build default values and control options. The injected
 * client carries shared state: SetDataType changes the filter used by its next GetAllAsync, and
 * its runtime type decides the module and the issue-attribute flag.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Helpers;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Generic over the query DTO so each derived controller can bind its own
    /// AttributeDefinitionClient; every action is virtual and can be overridden there.
    /// </summary>
    public class AttributeDefinitionsController<TQueryDto> : BaseHorizonController where TQueryDto : DataQuery, new()
    {
        /// <summary>
        /// Used for all definition reads and writes; GetMHModule and the IsIssueAttribute flags
        /// also test its runtime type.
        /// </summary>
        protected readonly AttributeDefinitionClient<TQueryDto> _attributeClient;
        protected readonly TranslationService translationService;
        /// <summary>
        /// Copied onto new attributes in Create; null leaves the new attribute without a business
        /// object.
        /// </summary>
        protected readonly BusinessObjectType? _businessObject;
        private readonly IStringLocalizer<SharedResource> _localizer;
        private readonly ApiContext _apiContext;
        /// <summary>
        /// Create and Edit remove the "Translations" entry from this cache, but only after a save
        /// that raised no errors.
        /// </summary>
        private readonly IMemoryCache memoryCache;
        /// <summary>
        /// The base class receives apiContext, the notification service and the mapper; the actions
        /// below use the inherited mapper field.
        /// </summary>
        public AttributeDefinitionsController(
            IStringLocalizer<SharedResource> localizer
            , AttributeDefinitionClient<TQueryDto> attributeClient
            , TranslationService translationService
            , ApiContext apiContext
            , NotificationService notifficationService
            , IMemoryCache memoryCache
            , IMapper mapper
            , BusinessObjectType? businessObject
        )  : base(apiContext, notifficationService, mapper)
        {
            _localizer = localizer;
            _attributeClient = attributeClient;
            this.translationService = translationService;
            _apiContext = apiContext;
            this.memoryCache = memoryCache;
            _businessObject = businessObject;
        }
        /// <summary>
        /// Feeds a Kendo grid: Total comes from the API's paging metadata, not from the number of
        /// items in Data, so the grid pages against the server's full count.
        /// </summary>
        public virtual async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
        {
            // SetDataType changes the client itself, so it filters the GetAllAsync call that
            // follows; a null dataType keeps whatever setting the client already has.
            if (dataType.HasValue)
                _attributeClient.SetDataType(dataType.Value);

            // The current HTTP request is passed in, so the client builds its query from the
            // incoming request.
            var attrsResult = await _attributeClient.GetAllAsync(Request);

            // Dictionary definitions come from the cached API so the builder can match each
            // attribute to its dictionary view model.
            var extDataReponse = await _apiContext.CachedDictionaryDefinitions.GetAllAsync();
            var extData = mapper.Map<List<DictionaryDefinitionVM>>(extDataReponse);

            // The builder maps the DTOs with the mapper and localizes them, using the dictionary
            // list loaded above.
            var attrs = new AttributeDefinitionsVMBuilder(_localizer, extData).Build(attrsResult.Content, mapper);

            var response = new DataSourceResult()
            {
                Data = attrs,
                Total = attrsResult.Metadata.Paging.Total
            };
            return Json(response);
        }
        /// <summary>
        /// The same pipeline as All without the paging wrapper; GetNumericAttributesForFormula
        /// calls this method and casts its JSON value to List&lt;AttributeDefinitionVM&gt;, so the
        /// payload type must stay that list.
        /// </summary>
        public virtual async Task<IActionResult> GetAll(int? dataType)
        {
            if (dataType.HasValue)
                _attributeClient.SetDataType(dataType.Value);

            var attrsResult = await _attributeClient.GetAllAsync(Request);

            var extDataReponse = await _apiContext.CachedDictionaryDefinitions.GetAllAsync();
            var extData = mapper.Map<List<DictionaryDefinitionVM>>(extDataReponse);

            var attrs = new AttributeDefinitionsVMBuilder(_localizer, extData).Build(attrsResult.Content, mapper);
            return Json(attrs);
        }      
        /// <summary>
        /// Returns dictionary-typed attributes only. With excludeCustom false every
        /// dictionary-typed attribute passes; with true, only those with a DictionaryDefinitionId
        /// are kept.
        /// </summary>
        public virtual async Task<IActionResult> GetAllDictionaryAttributes(bool excludeCustom = false)
        {
            var attrsResult = await _attributeClient.GetAllAsync(Request);
            var attrs = attrsResult.Content.Where(x =>{
                // Attributes of any other data type always fall to the false branch below.
                if (x.DataType == AttributeDataType.DictionaryValue || x.DataType == AttributeDataType.DictionaryValue)
                    return x.DictionaryDefinitionId != null || !excludeCustom;
                return false;
            }).ToList();

            var extDataReponse = await _apiContext.CachedDictionaryDefinitions.GetAllAsync();
            var extData = mapper.Map<List<DictionaryDefinitionVM>>(extDataReponse);

            var dictAttrs = new AttributeDefinitionsVMBuilder(_localizer, extData).Build(attrs, mapper);
            return Json(dictAttrs);
        }
        /// <summary>
        /// Prepares an empty form with these defaults: user defined, control type 5, visible
        /// outside the form, and the controller's business object. Label translations are created
        /// for the user's available languages.
        /// </summary>
        public virtual async Task<IActionResult> Create()
        {
            var localizationSettings = await translationService.GetLocalizationSettings();

            AttributeDefinitionFormVM viewModel = new AttributeDefinitionFormVM
            {
                Attribute = new AttributeDefinitionVM(localizationSettings.UserAvalaibleLanguages) { Localizer = _localizer, UserDefined = true 
                    , ControlTypeId = 5
                    , IsVisibleOutsideForm = true
                    , BusinessObject = _businessObject
                },
                IsIssueAttribute = _attributeClient is IssueAttributeClient,
                Module = GetMHModule()
            };
            // The data type choices depend on the module, which is HelpDesk, CMDB or null.
            viewModel.DataTypes = new AttributeDataTypesVMBuilder(_localizer).Build(viewModel.Module);
            return PartialView(viewModel);
        }

        /// <summary>
        /// Answers JSON: success true on save, or success false with the Create view rendered again
        /// with its errors so the client can replace the modal content.
        /// </summary>
        [HttpPost]
        public virtual async Task<IActionResult> Create(AttributeDefinitionFormVM model)
        {
            // DataFormat is validated on its own with the "DataFormat." prefix, so its errors get
            // the same keys as the posted nested fields.
            if (model.DataFormat != null)
                TryValidateModel(model.DataFormat, "DataFormat.");

            // The localizer and the select lists are set on every post so that the Create view can
            // be rendered again on any failure path below.
            model.Attribute.Localizer = _localizer;
            model.DataTypes = new AttributeDataTypesVMBuilder(_localizer).Build();
            model.ControlTypes = new AttributeControlTypesVMBuilder(_localizer).Build(model.Attribute.DataTypeId);

            // A dictionary-typed attribute needs a dictionary definition unless a custom
            // datasource or custom value datasource type is set.
            bool isDictionaryDataType = model.Attribute.DataTypeId == AttributeDataType.DictionaryValue || model.Attribute.DataTypeId == AttributeDataType.DictionaryValue;
            if (isDictionaryDataType && model.Attribute.DictionaryDefinitionId == null && model.Attribute.CustomDatasourceType == null && model.Attribute.CustomValueDatasourceType == null)
                ModelState.AddModelError("", _localizer["Dictionary definition is required!"]);

            // Local validation failures return here, before any API call.
            if (!ModelState.IsValid)
                return Json(new { success = false, html = await this.RenderViewAsync("Create", model, true) });

            try
            {
                // UserDefined is forced true whatever was posted.
                model.Attribute.UserDefined = true;
                model.Attribute.SerilizeControlOptions();
                var command = mapper.Map<CreateAttributeDefinitionCommand>(model.Attribute);
                // With no DataFormat posted, the command's DataFormat stays null.
                command.DataFormat = model.DataFormat?.GetFormatString();
                var response = await _attributeClient.CreateAsync(command);

                // Errors from the API response are copied into ModelState, so the second IsValid
                // check catches rejections from the server.
                await ApplyModelErrorsAndNotiffyUserAsync(response);

                if (!ModelState.IsValid)
                    return Json(new { success = false, html = await this.RenderViewAsync("Create", model, true) });
            }
            catch (Exception ex)
            {
                // The message of any exception thrown while saving is shown as a model-level error
                // in the re-rendered view.
                ModelState.AddModelError("", ex.Message);
                return Json(new { success = false, html = await this.RenderViewAsync("Create", model, true) });
            }

            // Reached only when the save raised no exception and ModelState stayed valid.
            memoryCache.Remove("Translations");

            return Json(new { success = true });
        }
        /// <summary>
        /// Builds the picker for adding attributes to form parentId, or for adding child attributes
        /// under parentAttributeId when that is given.
        /// </summary>
        public virtual async Task<IActionResult> AssignAttribute(Guid parentId, Guid? parentAttributeId = null, Guid? activeTabId = null, string controllerName = null)
        {
            var viewModel = new SelectAttributeFormVM();
            viewModel.Attributes = mapper.Map<List<AttributeDefinitionVM>>(await _attributeClient.GetAllAsync());
            
            viewModel.ParentAttributeId = parentAttributeId;
            viewModel.FormId = parentId;
            viewModel.TabId = activeTabId;
            viewModel.ControllerName = controllerName;

            // Under a parent attribute, system attributes (those with a SystemAttributeCode) are
            // excluded.
            if (parentAttributeId.HasValue)
                viewModel.Attributes = viewModel.Attributes.Where(x => !x.SystemAttributeCode.HasValue).ToList();

            var formDefinition = await _apiContext.FormDefinition.GetAsync(parentId);
            // For AssetCI forms the list keeps data types up to DateTime in enum order, plus the
            // IssueAttachments system attribute; any type ordered after DateTime is dropped unless
            // it has that code.
            if(formDefinition?.Type == (int)Shared.FormDefinitionType.AssetCI)
                viewModel.Attributes = viewModel.Attributes.Where(x => x.DataTypeId <= AttributeDataType.DateTime || x.SystemAttributeCode == SystemAttributeCode.IssueAttachments).ToList();

            return PartialView(viewName: "AssignAttribute", viewModel);
        }
        /// <summary>
        /// On invalid input the same two filters as the GET are applied again, so the two copies
        /// must change together. On success it returns one rendered HTML fragment per selected id,
        /// in AttributeIds order.
        /// </summary>
        [HttpPost]
        public virtual async Task<IActionResult> AssignAttribute(SelectAttributeFormVM model, int index)
        {
            if (!ModelState.IsValid)
            {
                model.Attributes = mapper.Map<List<AttributeDefinitionVM>>(await _attributeClient.GetAllAsync());
                if (model.ParentAttributeId.HasValue)
                    model.Attributes = model.Attributes.Where(x => !x.SystemAttributeCode.HasValue).ToList();

                // A missing FormId is looked up as Guid.Empty.
                var formDefinition = await _apiContext.FormDefinition.GetAsync(model.FormId.GetValueOrDefault());
                if (formDefinition?.Type == (int)Shared.FormDefinitionType.AssetCI)
                    model.Attributes = model.Attributes.Where(x => x.DataTypeId <= AttributeDataType.DateTime || x.SystemAttributeCode == SystemAttributeCode.IssueAttachments).ToList();

                return Json(new { success = false, html = await this.RenderViewAsync("AssignAttribute", model, true) });
            }

            List<string> result = new List<string>();
            // Each selected attribute costs its own API fetch.
            foreach (var attributeId in model.AttributeIds)
            {
                var attr = await _attributeClient.GetAsync(attributeId);
                var mattr = mapper.Map<AttributeDefinitionVM>(attr);

                FormAttributeVM vm = new FormAttributeVM();
                vm.Attribute = mattr;
                // Every new form attribute starts in layout section 1.
                vm.LayoutSectionNumber = 1;
                vm.Required = mattr.Required;
                // The label becomes a placeholder around the translation key: a key "Name" gives
                // "#{Name}".
                vm.Label = $"#{{{mattr.Label.Key}}}";
                // All fragments in one response share the index sent with the request.
                vm.Index = index;
                vm.FormAttributeTabId = model.TabId;
                var rhtml = await this.RenderViewAsync("../Partial/AttributeDefinition/AttributeDefinitionTemplateView", vm, true);
                result.Add(rhtml);
            }

            return Json(new { success = true, html = result });
        }
        /// <summary>
        /// For each asset CI type id, takes the first AssetCI form definition returned; types
        /// without a form are skipped, so FormIds can be shorter than ParentIds.
        /// </summary>
        public virtual async Task<IActionResult> AssignAttributesToForms(List<Guid> parentIds, string controllerName = null)
        {
            var formIds = new List<Guid>();
            foreach (var parentId in parentIds)
            {
                var formDefinition = await _apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery { AssetCITypeId = parentId });
                var form = formDefinition?.Content?.FirstOrDefault();
                if (form != null)
                    formIds.Add(form.Id);
            }

            // Tabs are fetched for all found forms in one call.
            var tabsResult = await this._apiContext.FormAttributeTabClient.GetTabsForFormsAsync(formIds);

            var tabs = new List<FormAttributeTabDto>();
            // Keeps the first tab of each label, comparing labels case-insensitively with ToUpper:
            // "General" and "GENERAL" give one entry.
            foreach (var tab in tabsResult)
            {
                if (!tabs.Any(x => tab.LabelTranslated.ToUpper() == x.LabelTranslated.ToUpper()))
                    tabs.Add(tab);
            }

            var viewModel = new SelectAttributesToFormsVM();
            viewModel.Attributes = mapper.Map<List<AttributeDefinitionVM>>(await _attributeClient.GetAllAsync());
            viewModel.ParentIds = parentIds;
            viewModel.FormIds = formIds;
            viewModel.Tabs = mapper.Map<List<FormAttributeTabVM>>(tabs);
            viewModel.ControllerName = controllerName;

            return PartialView(viewModel);
        }
        /// <summary>
        /// Sends one command with the form ids, attribute ids and tab name; the API returns a
        /// status and the number of assignments.
        /// </summary>
        [HttpPost]
        public virtual async Task<IActionResult> AssignAttributesToFormsSubmit(SelectAttributesToFormsVM model )
        {
            if (!ModelState.IsValid)
            {
                model.Attributes = mapper.Map<List<AttributeDefinitionVM>>(await _attributeClient.GetAllAsync());
                return Json(new { success = false, html = await this.RenderViewAsync("AssignAttributesToForms", model, true) });
            }

            var req = new AssignAttributesToFormsCommand();
            req.FormIds = model.FormIds;
            req.AttributeIds = model.AttributeIds;
            req.TabName = model.TabName;

            var (statusCode, count) = await _apiContext.FormAttributeTabClient.AssignAttributesToForms(req);

            // Only an OK status triggers the notification; the JSON below reports success with the
            // count whatever the status was.
            if (statusCode == System.Net.HttpStatusCode.OK)
                await Notify(_localizer["{0} attributes have been assigned"].Value.Replace("{0}", count.ToString()), ResultMessageLevel.Info);

            return Json(new { success = true, attributeCount = count });
        }
        /// <summary>
        /// Loads the definition, restores its control options and fills in missing label
        /// translations for the user's languages before building the form.
        /// </summary>
        public virtual async Task<IActionResult> Edit(Guid id)
        {
            var localizationSettings = await translationService.GetLocalizationSettings();
            var attribute = await _attributeClient.GetAsync(id);
            var attr = mapper.Map<AttributeDefinitionVM>(attribute);
            attr.Localizer = _localizer;
            // Required is copied from the DTO after mapping, so the form shows the stored value.
            attr.Required = attribute.Required;
            attr.DeserializeControlOptions();
            // A null label skips the translation fill.
            attr.Label?.AddMissingTranslations(localizationSettings.UserAvalaibleLanguages);
            // Some issue system attributes are shown with a matching custom datasource type;
            // IssueDepartment sets the custom value datasource type instead.
            if (attr.SystemAttributeCode == Shared.SystemAttributeCode.IssueAssets)
                attr.CustomDatasourceType = AttributeCustomDatasourceType.Assets;
            else if (attr.SystemAttributeCode == Shared.SystemAttributeCode.IssueConfigurationItems)
                attr.CustomDatasourceType = AttributeCustomDatasourceType.ConfigurationItems;
            else if (attr.SystemAttributeCode == Shared.SystemAttributeCode.IssuePersons)
                attr.CustomDatasourceType = AttributeCustomDatasourceType.Persons;
            else if (attr.SystemAttributeCode == Shared.SystemAttributeCode.IssueLocationStructure)
                attr.CustomDatasourceType = AttributeCustomDatasourceType.LocationStructure;
            else if (attr.SystemAttributeCode == Shared.SystemAttributeCode.IssueOrganizationalStructure)
                attr.CustomDatasourceType = AttributeCustomDatasourceType.OrganizationalStructure;
            else if (attr.SystemAttributeCode == Shared.SystemAttributeCode.IssueDepartment)
                attr.CustomValueDatasourceType = AttributeCustomValueDatasourceType.Departments;

            var viewModel = new AttributeDefinitionFormVM
            {
                Attribute = attr,
                DataTypes = new AttributeDataTypesVMBuilder(_localizer).BuildForEdit(attr),
                ControlTypes = new AttributeControlTypesVMBuilder(_localizer).Build(attr.DataTypeId),
                IsIssueAttribute = _attributeClient is IssueAttributeClient,
                Module = GetMHModule()
            };

            return PartialView(viewModel);
        }
        /// <summary>
        /// Same flow as the Create post, but the dictionary rule differs and the update is sent
        /// with command.Id.
        /// </summary>
        [HttpPost]
        public virtual async Task<IActionResult> Edit(AttributeDefinitionFormVM model)
        {
            if (model.DataFormat != null)
                TryValidateModel(model.DataFormat, "DataFormat.");

            model.Attribute.Localizer = _localizer;
            model.DataTypes = new AttributeDataTypesVMBuilder(_localizer).BuildForEdit(model.Attribute);
            model.ControlTypes = new AttributeControlTypesVMBuilder(_localizer).Build(model.Attribute.DataTypeId);
            
            bool isDictionaryDatatype = model.Attribute.DataTypeId == AttributeDataType.DictionaryValue || model.Attribute.DataTypeId == AttributeDataType.DictionaryValue;
            // Only attributes without a SystemAttributeCode need a dictionary definition here, and
            // custom datasource types do not exempt them as they do in Create.
            if (model.Attribute.SystemAttributeCode == null && isDictionaryDatatype)
            { 
                if (model.Attribute.DictionaryDefinitionId == null) 
                    ModelState.AddModelError("", _localizer["Dictionary definition is required!"]);
            }

            if (!ModelState.IsValid)
                return Json(new { success = false, html = await this.RenderViewAsync("Edit", model, true) });

            try
            {
                model.Attribute.UserDefined = true;
                model.Attribute.SerilizeControlOptions();
                var command = mapper.Map<UpdateAttributeDefinitionCommand>(model.Attribute);
                command.DataFormat = model.DataFormat?.GetFormatString();
                // The id comes from the mapped command, so the posted Attribute must carry its Id.
                var response = await _attributeClient.UpdateAsync(command, command.Id);

                await ApplyModelErrorsAndNotiffyUserAsync(response);

                if (!ModelState.IsValid)
                    return Json(new { success = false, html = await this.RenderViewAsync("Edit", model, true) });
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("", ex.Message);
                return Json(new { success = false, html = await this.RenderViewAsync("Edit", model, true) });
            }

            memoryCache.Remove("Translations");

            return Json(new { success = true });
        }
        /// <summary>
        /// Saves one form's attribute layout from a large form post; the limits allow 40,000,000
        /// bytes for the body and for a single value, and up to 10,000 form values.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [RequestFormLimits(MultipartBodyLengthLimit = 40000000, ValueLengthLimit = 40000000, ValueCountLimit = 10000)]
        public virtual async Task<IActionResult> SaveAttributes(
             Guid parentId
            , Guid? parentAttributeId
            , [FromForm]List<FormAttributeVM> Attributes
            , string returnUri
            , int? attributeAlignmentType
            , string tabOrder = ""
        ) 
        {
            var manipulation = new UpdateFormAttributesCommand
            {
                FormId = parentId,
                ParentAttributeId = parentAttributeId,
                AttributeAlignmentType = attributeAlignmentType,
                Attributes = mapper.Map<List<FormAttributeForManipulationDto>>(Attributes)
            };

            // Every attribute is stamped with the form id; ParentId is overwritten only when
            // parentAttributeId is given, otherwise it keeps the mapped value.
            manipulation.Attributes.ForEach(x => { 
                x.FormId = parentId;
                if(parentAttributeId.HasValue)
                    x.ParentId = parentAttributeId;
            });
            var formResponse = await _apiContext.FormDefinition.UpdateAttributes(manipulation);
            var statusCode = formResponse.StatusCode;
            // Tab order is sent only for a non-empty string, so the default "" skips it.
            if (tabOrder !="")
            {
                var order = new UpdateOrderFormAttributeTabsCommand()
                {
                    FormId = parentId,
                    TabOrder = tabOrder
                };
                await _apiContext.FormAttributeTabClient.UpdateOrderTabs(order);
            }
            // This check runs after the updates have been sent, so a non-local returnUri still
            // saves but answers 400.
            if (!Url.IsLocalUrl(returnUri))
                return BadRequest();
            return Redirect(returnUri);
        }
        /// <summary>
        /// Only 204 counts as success; any other status notifies the client and answers 400.
        /// </summary>
        public virtual async Task<IActionResult> Remove(Guid id)
        {
            var response = await _attributeClient.RemoveAsync(id);

            if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
            {
                await NotiffyClientAsync(response);
                return BadRequest();
            }

            return NoContent();
        }
        /// <summary>
        /// NotFound is treated like NoContent, so removing a form attribute that is already gone
        /// still succeeds.
        /// </summary>
        public virtual async Task<IActionResult> RemoveAttribute(Guid formAttributeId) 
        {
            var statusCode = await _apiContext.FormDefinition.RemoveAttribute(formAttributeId);

            switch (statusCode)
            {
                case System.Net.HttpStatusCode.NoContent:
                case System.Net.HttpStatusCode.NotFound:
                    return NoContent();
            }
            return BadRequest();
        }
        /// <summary>
        /// Loads the form attribute with its definition and builds the default-value modal.
        /// </summary>
        public virtual async Task<IActionResult> SelectDefaultValue(Guid id)
        {
            var attr = await _apiContext.FormAttributeClient.WithAttributes().GetAsync(id);
            var model = this.mapper.Map<FormAttributeValueVM>(attr);
            model.OpenContext = FormAttributeValueVM.FormOpenContextType.SetDefaultValueFormModal;
            // A stored DefaultValue is parsed as JSON into the value model, and the DTO is then
            // mapped onto it again to restore its attribute fields.
            if (attr.DefaultValue.HasValue())
            {
                model = JsonConvert.DeserializeObject<FormAttributeValueVM>(attr.DefaultValue);
                this.mapper.Map(attr, model);
                // OpenContext is set again because the deserialized object replaced the model
                // built above.
                model.OpenContext = FormAttributeValueVM.FormOpenContextType.SetDefaultValueFormModal;
            }

            if (attr.ControlOptions.HasValue())
            {
                model.ControlOptionsObject = JsonConvert.DeserializeObject<FormAttributeControlOptionsVM>(attr.ControlOptions);
            }


            // Translates the model's texts through the translation service before rendering.
            await model.Translate(translationService);

            var vm = new SelectFormAttributeDefaultValueVM
            {
                Attribute = model,
                BusinessObjectType = attr.Attribute.BusinessObject,
                AttributeCode = attr.Attribute.SystemAttributeCode,
                SetInitialValueToCurrentDateTime = model.SetInitialValueToCurrentDateTime.GetValueOrDefault()
            };

            // A LoggedInUser special value is shown as the checkbox rather than as a value.
            if (model.SpecialValue == SpecialAttributeValue.LoggedInUser.ToStringValue())
            {
                vm.LoggedInUserAsDefaultValue = true;
            }

            return PartialView(vm);
        }
        /// <summary>
        /// Clearing answers an empty defaultValue. Otherwise the checkbox choices are written into
        /// Attribute, which is serialized only if it has a value or a special value; if not, the
        /// answer is an empty string.
        /// </summary>
        [HttpPost]
        public virtual async Task<IActionResult> SelectDefaultValue(SelectFormAttributeDefaultValueVM model)
        {
            if (model.ClearDefaultValue)
            {
                return Json(new { success = true, defaultValue = string.Empty });
            }

            if (model.LoggedInUserAsDefaultValue)
            {
                model.Attribute.SpecialValue = SpecialAttributeValue.LoggedInUser.ToStringValue();
            }

            if (model.SetInitialValueToCurrentDateTime)
                model.Attribute.SetInitialValueToCurrentDateTime = true;

            string str = string.Empty;
            if (model.Attribute != null)
            {
                if (!model.Attribute.IsValueEmpty() || !string.IsNullOrEmpty(model.Attribute.SpecialValue))
                {
                    str = model.Attribute.ToJson();
                }
            }

            return Json(new { success = true, defaultValue = str });
        }
        /// <summary>
        /// A ControlOptions value sent by the client replaces the stored one when they differ, so
        /// the modal shows options that are not saved yet.
        /// </summary>
        public virtual async Task<IActionResult> SelectControlOptions(Guid id, string ControlOptions)
        {
            FormAttributeDto attr = await _apiContext.FormAttributeClient.WithAttributes().WithAttributeLabel().GetAsync(id);
            if (attr.ControlOptions != ControlOptions) {
                attr.ControlOptions = ControlOptions;
            }
            
            FormAttributeControlOptionsVM model = new FormAttributeControlOptionsVM();
            // With no options, the modal starts from a fresh model.
            if (attr.ControlOptions.HasValue())
            {
                model = JsonConvert.DeserializeObject<FormAttributeControlOptionsVM>(attr.ControlOptions);
            }
            // These fields are set after deserializing, so they always come from the stored form
            // attribute and not from the options JSON.
            model.FormAttributeId = id;
            model.DataTypeId = (AttributeDataType?)attr.Attribute.DataType;
            model.ControlType = attr.Attribute.ControlType;
            // The label text is taken in the current user's culture.
            model.Label = attr.Attribute.Label.GetText(this.User.GetCulture());
            model.SystemAttributeCode = attr.Attribute.SystemAttributeCode;
            model.UserDefined = attr.Attribute.UserDefined;

            return PartialView(model);
        }
        /// <summary>
        /// Serializes the posted options and sends them back; nothing is stored here.
        /// </summary>
        [HttpPost]
        public virtual IActionResult SelectControlOptions(FormAttributeControlOptionsVM model)
        {
            string str = model.ToJson();
            return Json(new { success = true, controlOptions = str});
        }

        [HttpGet]
        public virtual async Task<IActionResult> GetNumericAttributesForFormula(Guid? currentAttributeId)
        {
            // Passing null leaves the client's current data type setting in place.
            var allAttributesResult = await this.GetAll(null);
            var allAttributes = ((JsonResult)allAttributesResult).Value as List<AttributeDefinitionVM>;

            // Keeps numeric attributes only and leaves out the attribute being edited, then
            // returns just their names.
            allAttributes = allAttributes.Where(x => x.DataTypeId == AttributeDataType.Numeric).ToList();

            if (currentAttributeId.HasValue)
            {
                allAttributes = allAttributes.Where(x => x.Id != currentAttributeId.Value).ToList();
            }

            return Json(allAttributes.Select(x => x.Name).ToList());
        }

        /// <summary>
        /// Maps the client's runtime type to a module; any client other than the issue and CI
        /// clients gives null.
        /// </summary>
        private MHModule? GetMHModule()
        {
            switch (_attributeClient)
            {
                case IssueAttributeClient: return MHModule.HelpDesk;
                case CIAttributeClient: return MHModule.CMDB;
                default: return null;
            }
        }
    }
}

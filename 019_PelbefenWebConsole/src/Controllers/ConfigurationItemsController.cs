/*
 * Serves the configuration item pages and the JSON feeds behind their grids, lists and pickers,
 * sending every read and write through the shared apiContext clients and mapping the returned DTOs
 * into view models. The form actions follow a fixed order: load the cached dictionary definitions,
 * fetch the item and the form definition for its CI type, build a ConfigurationItemFormVM, then
 * translate it before rendering. Create and Edit posts first validate the attributes locally, then
 * send a command, then choose an outcome from the HTTP status of the response. The Edit and
 * Details actions check write or read access for the specific item before loading it. Edit and
 * Details both use FillCIRelationAttributesAsync to turn live CI relations into values for
 * reference attributes.
 */
using AutoMapper;
using FastReport.Web;
using Flurl;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.ScheduleDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Models.Virtualization;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// The class-level policy applies to every action. The per-action attributes below add narrower
    /// permission codes, or record how each action's data is secured.
    /// </summary>
    [AuthorizePolice(ModulePermission.CMDB)]
    public class ConfigurationItemsController : BaseHorizonController
    {
        /// <summary>
        /// Used to translate view models and grid results just before they leave the controller.
        /// </summary>
        private readonly TranslationService translationService;
        /// <summary>
        /// Supplies the plain-string messages used in model errors and notifications.
        /// </summary>
        private readonly IStringLocalizer<Models.SharedResource> localizer;
        /// <summary>
        /// Handed only to the attribute-error helpers on ConfigurationItemFormVM. Other messages
        /// use the string localizer.
        /// </summary>
        private readonly IHtmlLocalizer<Models.SharedResource> _sharedLocalizer;

        /// <summary>
        /// The API context, the notification service and the mapper go to the base controller,
        /// which exposes apiContext and mapper to the actions here. Only the localizers and the
        /// translation service are kept in this class.
        /// </summary>
        public ConfigurationItemsController(ApiContext apiContext, NotificationService notifficationService, TranslationService translationService, IHtmlLocalizer<Models.SharedResource> sharedLocalizer, IStringLocalizer<Models.SharedResource> localizer, IMapper mapper) : base(apiContext, notifficationService, mapper)
        {
            _sharedLocalizer = sharedLocalizer;
            this.translationService = translationService;
            this.localizer = localizer;
        }

        /// <summary>
        /// The grid model needs the CI attribute definitions and the relation types to build its
        /// columns before GridResult applies the requested view.
        /// </summary>
        [AuthorizePolice(PermissionCode.AccessToPreviewCIList)]
        public async Task<IActionResult> Index(Guid? viewDefinitionId, Guid? reportId = null)
        {
            var attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem);
            var relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
            ConfigurationItemGridVM model = new ConfigurationItemGridVM(true);
            await model.Initialize(apiContext, this.User, attributes, relationTypes, localizer, translationService);

            // The grid key is passed to GridResult only when a report id is supplied. Without one,
            // null is passed.
            return await GridResult(model, viewDefinitionId, reportId.HasValue ? HorizonGridKey.GridConfigurationItems : null);
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> AllForGrid([DataSourceRequest] DataSourceRequest request, List<UIViewDataFilterVM> customFilters = null, Guid? ciTypeId = null, bool includeDisabled = false, bool includeRelations = false, bool forSelection = false)
        {
            var client = apiContext.ConfigurationItems;
            // ForCIType is called on the client before the query runs, so the query is limited to
            // that one CI type. Without a ciTypeId, no type restriction is set.
            if (ciTypeId.HasValue)
            {
                client.ForCIType(ciTypeId.Value);
            }

            // The raw HTTP Request is forwarded, so the API receives the grid's query string as
            // sent by the browser.
            var response = await client.GetAllForGrid(Request, includeDisabled, includeRelations, forSelection);

            var result = response.ToDataSourceResult(dto =>
                {
                    return new ConfigurationItemGridInlineVM(dto);
                });

            // Translation runs on the finished result, so the translated values are the ones
            // serialised.
            await result.Translate(translationService);
            return Json(result);
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> AllForList([DataSourceRequest] DataSourceRequest request, Guid? ciId = null, Guid? ciTypeId = null, Guid? issueCategoryId = null, Guid? issueReporterId = null, Guid? issueAttributeId = null, bool includeDisabled = false, bool withoutPersons = false, bool? associatedAssetIsAssigned = null, Guid? issueAttributeAccessPermissionsValueId = null, Guid? relatedToConfigurationItemId = null, Guid? parentAttributeId = null)
        {
            var systemDictionaryValueCodePermissionActionType = null as Guid?;
            // The query filters by a dictionary value's system code, not by its id. The value is
            // therefore resolved through the dictionary cache, and an unknown id leaves the filter
            // null.
            if (issueAttributeAccessPermissionsValueId.HasValue)
            {
                var dictionaryValue = await apiContext.CachedDictionaryDefinitions.GetValueByIdAsync(issueAttributeAccessPermissionsValueId.Value);
                systemDictionaryValueCodePermissionActionType = dictionaryValue?.SystemValueCode;
            }


            var cirelationTypeId = null as Guid?;
            // The relation-type filter needs both ids. The parent attribute's CIRelationTypeId is
            // used only when a related item is also given; otherwise no relation filter is sent.
            if (relatedToConfigurationItemId.HasValue && parentAttributeId.HasValue)
            {
                var parentAttr = await apiContext.AttributeDefinitions.GetAsync(parentAttributeId.Value);
                cirelationTypeId = parentAttr.CIRelationTypeId;
            }

            var cis = await apiContext.ConfigurationItems.GetAllForList(HttpContext.Request, new GetConfigurationItemForListDataQuery()
            {
                CIId = ciId,
                HierarchyCITypeId = ciTypeId,
                WithoutPersons = withoutPersons,
                AssociatedAssetIsAssigned = associatedAssetIsAssigned,
                IssueCategoryId = issueCategoryId,
                IssueReporterId = issueReporterId,
                IssueAttributeId = issueAttributeId,
                SystemDictionaryValueCodePermissionActionType = systemDictionaryValueCodePermissionActionType,
                CIRelationTypeId = cirelationTypeId,
                RelatedToConfigurationItemId = relatedToConfigurationItemId
            });
            // The sort by name happens after the API returns, so it orders only the rows received.
            // Total comes from the API's paging metadata, not from the number of rows here.
            var ciList = cis.Content.Select(x => new ConfigurationItemListVM(x)).ToList().OrderBy(x => x.Name);
            return Json(new DataSourceResult { Data = ciList, Total = cis.Metadata.Paging.Total });
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> AllChildForRelationType([DataSourceRequest] DataSourceRequest request, Guid ciRelationTypeId)
        {
            var response = await apiContext.ConfigurationItems.GetAllForRelationType(HttpContext.Request, ciRelationTypeId, true);
            // Each list DTO is wrapped in a ConfigurationItemListVM. The explicit type arguments
            // pin the conversion.
            var result = response.ToDataSourceResult<DTO.CMDB.ConfigurationItem.ConfigurationItemListDto, ConfigurationItemListVM>(dto =>
            {
                return new ConfigurationItemListVM(dto);
            });

            return Json(result);
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> AllParentForRelationType([DataSourceRequest] DataSourceRequest request, Guid ciRelationTypeId)
        {
            // This matches AllChildForRelationType except that it passes false as the last
            // argument instead of true.
            var response = await apiContext.ConfigurationItems.GetAllForRelationType(HttpContext.Request, ciRelationTypeId, false);
            var result = response.ToDataSourceResult<DTO.CMDB.ConfigurationItem.ConfigurationItemListDto, ConfigurationItemListVM>(dto =>
            {
                return new ConfigurationItemListVM(dto);
            });

            return Json(result);
        }

        [MarkedAsNotSecured("Partialy secured (returns cis related to person)")]
        public async Task<IActionResult> AllRelatedToPerson([DataSourceRequest] DataSourceRequest request, Guid? personId)
        {
            // personId is forwarded as is, including when it is null.
            var response = await apiContext.ConfigurationItems.GetAllRelatedToPerson(Request, personId);
            var result = response.ToDataSourceResult(dto =>
            {
                return new RelatedConfigurationItemVM(dto);
            });

            return Json(result);
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> CIsForCIType_Read(Guid? childCITypeId, Guid? parentId, string name, bool? associatedAssetIsAssigned = null)
        {
            // With no CI type there is nothing to query, so an empty JSON array is returned at
            // once.
            if (!childCITypeId.HasValue)
                return Json(new List<ConfigurationItemVM>());

            var items = await apiContext.ConfigurationItems.GetAllForBaseCITypeRecursiveWithCITyeAttributeValuesAsync(childCITypeId.Value, associatedAssetIsAssigned);

            // The item whose id equals parentId is dropped from the results. When parentId is
            // null, every item is kept.
            var allItemIds = items.Where(c => parentId == null || c.Id != parentId).ToList();
            // The name filter is a case-insensitive substring match made by upper-casing both
            // sides. For example, a search for "srv" matches "Web-SRV-01".
            if (!string.IsNullOrEmpty(name)) allItemIds = allItemIds.Where(x => x.Name.ToUpper().Contains(name.ToUpper())).ToList();

            var list = mapper.Map<List<ConfigurationItemVM>>(allItemIds);
            return Json(list);
        }


        /// <summary>
        /// Tells the client whether the CI type choice is fixed. ReadOnly is true only when the
        /// form attribute's DataFilter lists exactly one CI type: one id gives true, while zero or
        /// two ids give false.
        /// </summary>
        public async Task<IActionResult> GetCITypeIdForCreate(Guid? formAttributeId)
        {
            if (formAttributeId.HasValue)
            {
                var formAtt = await apiContext.FormAttributeClient.GetAsync(formAttributeId.Value);

                // An attribute that is missing, or has an empty DataFilter, counts as an empty
                // list, so ReadOnly comes out false.
                var citypes = formAtt != null && !string.IsNullOrEmpty(formAtt.DataFilter) ? AttributesDataFilterHelper.GetCITypeIdsFromDataFilter(formAtt.DataFilter) : new List<Guid>();

                return JsonSucced(new
                {
                    ReadOnly = citypes.Count == 1,
                });
            }

            // Without a formAttributeId, the type is always editable.
            return JsonSucced(new
            {
                ReadOnly = false,
            });
        }


        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> Create(Guid ciTypeId, Guid? formAttributeId)
        {
            if (formAttributeId.HasValue)
            {
                var formAtt = await apiContext.FormAttributeClient.GetAsync(formAttributeId.Value);

                if (formAtt != null && !string.IsNullOrEmpty(formAtt.DataFilter))
                {
                    // When the form attribute's DataFilter lists CI types, the first one listed
                    // replaces the ciTypeId from the request.
                    ciTypeId = AttributesDataFilterHelper.GetCITypeIdsFromDataFilter(formAtt.DataFilter).FirstOrDefault();
                }
            }

            // The form definition is looked up by CI type. The first one returned supplies the
            // attributes, the tabs and the alignment.
            var form = await apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery
            {
                AssetCITypeId = ciTypeId,
            });

            var formDefinition = form?.Content?.FirstOrDefault();
            var attributes = await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDefinition.Id);
            var attributeTabs = await apiContext.FormAttributeTabClient.GetAllForForm(formDefinition.Id);
            var formAttributeAligmentType = formDefinition?.AttributeAlignmentType;
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            // The user id from GetDralaDexId is read with .Value, so it must be present for the
            // current user.
            ConfigurationItemFormVM model = new ConfigurationItemFormVM(attributes, dictionaries, mapper, User.GetDralaDexId().Value)
            {
                CITypeId = ciTypeId,
                AttributeAlignmentType = formAttributeAligmentType,
                Tabs = mapper.Map<List<Models.CMDB.AttributeDefinition.FormAttributeTabVM>>(attributeTabs)
            };

            // Translation must run before rendering so the labels and values appear in the user's
            // language.
            await model.Translate(translationService);
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToAddNewCI)]
        public async Task<IActionResult> Create(ConfigurationItemFormVM model)
        {
            Guid? newConfigurationItemId = null;

            // A post with no attributes is rejected before any other check. The list is replaced
            // with an empty one, so the partial view has a collection to iterate.
            if (model.Attributes == null || !model.Attributes.Any())
            {
                ModelState.AddModelError("", localizer["It is not possible to create a CI without attributes."]);
                model.Attributes = new List<FormAttributeValueVM>();

                return await JsonNotSucceedCreatePartial(model);
            }

            // The attribute-level rules add their errors to ModelState here, so the IsValid check
            // below covers both binding errors and attribute rules.
            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            if (!ModelState.IsValid)
            {
                // Despite its name, this list holds dictionary definitions taken from the cache.
                var attributeDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
                // Kjo e kam bere per te mapuar dictionaries, kur eshte nga AttributeValue nga databaza mapohet plotesisht ne FormViewModel
                model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
                foreach (var item in model.Attributes)
                {
                    // Each attribute is matched by DictionaryDefinitionId. An attribute with no
                    // match gets null.
                    item.Attribute.DictionaryDefinition = attributeDefinitions.FirstOrDefault(d => d.Id == item.Attribute.DictionaryDefinitionId);
                }
                return await JsonNotSucceedCreatePartial(model);
            }

            try
            {
                var command = new CreateConfigurationItemCommand
                {
                    CITypeId = model.CITypeId,
                };
                // MappAttributes converts the posted form values into the attribute value list
                // that the API command carries.
                command.AttributeValueList = model.MappAttributes(mapper);

                var addedCI = await apiContext.ConfigurationItems.CreateAsync(command);

                // The HTTP status decides the outcome. A 422 puts the API's message onto the
                // attribute errors, any other status except 201 goes through ApplyModelErrors, and
                // 201 notifies the user and keeps the new id.
                if (addedCI.StatusCode == System.Net.HttpStatusCode.UnprocessableEntity)
                {
                    // Only the first API message is used. When there are no messages, an empty
                    // string is passed.
                    model.ApplyAttributeValidationErrors(BusinessObjectType.ConfigurationItem, ModelState, _sharedLocalizer, addedCI.Metadata.Messages.FirstOrDefault()?.Message ?? "");

                    return await JsonNotSucceedCreatePartial(model);
                }
                else if (addedCI.StatusCode != System.Net.HttpStatusCode.Created)
                {
                    ApplyModelErrors(addedCI);

                    return await JsonNotSucceedCreatePartial(model);
                }
                else
                {
                    await ApplyModelErrorsAndNotiffyUserAsync(addedCI);
                    // This id is read only on the 201 path, so on every other path the method has
                    // already returned.
                    newConfigurationItemId = addedCI.Content.Id;
                }
            }
            catch (Exception ex)
            {
                // A thrown exception becomes a form-level model error, and the form is shown again
                // rather than the error propagating.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedCreatePartial(model);
            }

            // On success the caller receives the new item's id alongside the flag.
            return Json(new { success = true, newConfigurationItemId = newConfigurationItemId });
        }

        [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
        public async Task<IActionResult> Edit(Guid id)
        {
            // Write access to this particular item is checked before anything is loaded. On
            // failure the user is notified and Forbid is returned.
            if (!await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.ConfigurationItem, id, AccessLevel.Write))
            {
                await Notify(localizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // The item comes from GetToEdit, and its CITypeId selects the form definition below.
            var ci = await apiContext.ConfigurationItems.GetToEdit(id);

            var form = await apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery
            {
                AssetCITypeId = ci.CITypeId,
            });

            var formDefinition = form?.Content?.FirstOrDefault();
            var attributeTabs = await apiContext.FormAttributeTabClient.GetAllForForm(formDefinition.Id);
            var formAttributeAligmentType = formDefinition?.AttributeAlignmentType;
            // Only attributes of the ConfigurationItem business object are kept here. Asset
            // attributes are appended separately when the item has a linked asset.
            var attributes = (await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDefinition.Id)).Where(x => x.Attribute.BusinessObject == BusinessObjectType.ConfigurationItem).ToList();
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var model = new ConfigurationItemFormVM(attributes, ci, dictionaries, mapper, User.GetDralaDexId().Value)
            {
                AttributeAlignmentType = formAttributeAligmentType,
                Tabs = mapper.Map<List<Models.CMDB.AttributeDefinition.FormAttributeTabVM>>(attributeTabs)
            };

            // The reference attributes are filled from the item's relations after the model is
            // built. This assigns their ids and display text, replacing whatever the constructor
            // set.
            await FillCIRelationAttributesAsync(attributes, model.Attributes, id);

            // When the item is linked to an asset, that asset's attribute values are appended to
            // the same form, so a single editor covers both.
            if (ci.AssetId != null)
            {
                var asset = await apiContext.Assets.WithAssetType().WithAttributeValuesAndDefinitions().GetAsync(ci.AssetId.Value);

                var assetForm = await apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery
                {
                    AssetCITypeId = asset.AssetTypeId,
                });

                var assetFormDefiniton = assetForm?.Content?.FirstOrDefault();
                // Here the filter keeps only the attributes whose business object is Asset.
                var assetFormAttribs = (await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDefinition.Id)).Where(x => x.Attribute.BusinessObject == BusinessObjectType.Asset).ToList();
                var assetModel = new AssetFormVM(assetFormAttribs, asset, dictionaries, mapper, User.GetDralaDexId().Value);

                model.Attributes.AddRange(assetModel.Attributes);
            }

            // Translation covers both the CI attributes and the appended asset attributes.
            await model.Translate(translationService);
            return PartialView(model);
        }

        [HttpPost]
        [AuthorizePolice(PermissionCode.PossibilityToEditConfigurationItem)]
        public async Task<IActionResult> Edit(ConfigurationItemFormVM model)
        {
            // The access check runs only when an id is posted.
            if (model.ConfigurationItemId.HasValue && !await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.ConfigurationItem, model.ConfigurationItemId.Value, AccessLevel.Write))
            {
                await Notify(localizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // As in Create, an empty attribute list is rejected first and replaced with an empty
            // list for re-rendering.
            if (model.Attributes == null || !model.Attributes.Any())
            {
                ModelState.AddModelError("", localizer["It is not possible to edit a CI without attributes."]);
                model.Attributes = new List<FormAttributeValueVM>();
                return await JsonNotSucceedEditPartial(model);
            }

            model.ApplyAttributeErrors(ModelState, _sharedLocalizer);

            if (!ModelState.IsValid)
            {
                var attributeDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
                // Kjo e kam bere per te mapuar dictionaries, kur eshte nga AttributeValue nga databaza mapohet plotesisht ne FormViewModel
                model.Attributes = model.Attributes ?? new List<FormAttributeValueVM>();
                foreach (var item in model.Attributes)
                {
                    // Dictionary definitions are matched again by id, because the posted
                    // attributes arrive without them.
                    item.Attribute.DictionaryDefinition = attributeDefinitions.FirstOrDefault(d => d.Id == item.Attribute.DictionaryDefinitionId);
                }
                return await JsonNotSucceedEditPartial(model);
            }

            try
            {
                // Unlike the create command, the update command carries no CI type. The item is
                // identified by the id passed to UpdateAsync.
                var command = new UpdateConfigurationItemCommand();
                command.AttributeValueList = model.MappAttributes(mapper);

                var updatedCI = await apiContext.ConfigurationItems.UpdateAsync(command, model.ConfigurationItemId.Value);

                // Only a 422 sends the form back. Every other status is handed to
                // ApplyModelErrorsAndNotiffyUserAsync, and then the success JSON is returned.
                if (updatedCI.StatusCode == System.Net.HttpStatusCode.UnprocessableEntity)
                {
                    model.ApplyAttributeValidationErrors(BusinessObjectType.ConfigurationItem, ModelState, _sharedLocalizer, updatedCI.Metadata.Messages.FirstOrDefault()?.Message ?? "");

                    return await JsonNotSucceedEditPartial(model);
                }
                else
                {
                    await ApplyModelErrorsAndNotiffyUserAsync(updatedCI);
                }
            }
            catch (Exception ex)
            {
                // An exception is reported as a form-level error on the edit partial.
                ModelState.AddModelError("", ex.Message);
                return await JsonNotSucceedEditPartial(model);
            }

            return Json(new { success = true });
        }

        [AuthorizePolice(PermissionCode.PossibilityToRemoveConfigurationItem)]
        public async Task<IActionResult> Remove(Guid id)
        {
            // The API returns only a status code here. Any status other than 204 is turned into a
            // 400 for the caller.
            var added = await apiContext.ConfigurationItems.RemoveAsync(id);

            if (added != System.Net.HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewCIList)]
        public async Task<IActionResult> Details(Guid id)
        {
            // Details requires only read access, whereas Edit requires write access.
            if (!await apiContext.UserConditionalGroupClient.UserHasAccess(BusinessObjectType.ConfigurationItem, id, AccessLevel.Read))
            {
                await Notify(localizer["Insufficient data access level to perform the action"], ResultMessageLevel.Error);
                return Forbid();
            }

            // Dictionaries are loaded once and shared by both the CI model and the asset model.
            var dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var ci = await apiContext.ConfigurationItems.GetToEdit(id);

            var form = await apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery
            {
                AssetCITypeId = ci.CITypeId,
            });

            var formDefinition = form?.Content?.FirstOrDefault();
            // Besides the CI attributes, this also keeps the AssetOrganizationalStructure system
            // attribute, so it appears among the CI rows.
            var attributes = (await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDefinition.Id)).Where(x => x.Attribute.BusinessObject == BusinessObjectType.ConfigurationItem || x.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure).ToList();
            var model = new ConfigurationItemFormVM(attributes, ci, dictionaries, mapper, User.GetDralaDexId().Value);

            await FillCIRelationAttributesAsync(attributes, model.Attributes, id);
            await model.Translate(translationService);

            var detail = new ConfigurationItemDetailsVM()
            {
                ConfigurationItem = mapper.Map<ConfigurationItemVM>(ci),
                CIRelationGrid = new CIRelationGridVM(ci.CITypeId, id)
            };
            // The attributes are flattened into display rows ordered by layout section and then by
            // position. For example, section 1 order 2 comes before section 2 order 0.
            detail.ConfigurationItemAttributes = model.Attributes.OrderBy(x => x.LayoutSectionNumber).ThenBy(x => x.LayoutOrderIndex).Select(x => new CIAttributeVM { Label = x.Label, StringValue = x.StringValue, ToolTip = x.Attribute?.ToolTip, AttributeControlType = x.Attribute?.ControlTypeId, FormAttributeTabId = x.FormAttributeTabId }).ToList();

            if (ci.AssetId != null)
            {
                // The linked asset is loaded with its attribute values and definitions, and its
                // AssetTypeId selects its form definition.
                var asset = await apiContext.Assets.WithAttributeValuesAndDefinitions().GetAsync(ci.AssetId.Value);

                var assetForm = await apiContext.FormDefinition.GetAssetCIFormDefinition(new GetAssetCIFormDefinitionListQuery
                {
                    AssetCITypeId = asset.AssetTypeId,
                });

                var assetFormDefiniton = assetForm?.Content?.FirstOrDefault();
                // The asset rows also keep the CIOrganizationalStructure system attribute
                // alongside the Asset business-object attributes.
                var assetFormAttribs = (await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(formDefinition.Id)).Where(x => x.Attribute.BusinessObject == BusinessObjectType.Asset || x.Attribute.SystemAttributeCode == SystemAttributeCode.CIOrganizationalStructure).ToList();
                var assetModel = new AssetFormVM(assetFormAttribs, asset, dictionaries, mapper, User.GetDralaDexId().Value);

                // The asset model is translated before it is flattened, so the rows carry
                // translated text.
                await assetModel.Translate(translationService);
                detail.AssetAttributes = assetModel.Attributes.OrderBy(x => x.LayoutSectionNumber).ThenBy(x => x.LayoutOrderIndex).Select(x => new AssetAttributeVM { Label = x.Label, StringValue = x.StringValue, ToolTip = x.Attribute?.ToolTip, AttributeControlType = x.Attribute?.ControlTypeId, FormAttributeTabId = x.FormAttributeTabId }).ToList();
            }

            // Virtualization data is attached only when the item is linked to an infrastructure
            // element, and that element's related data-stores grid gets its report setup.
            if (ci.VInfrastructureElementId != null)
            {
                var vinfrastructureElementData = await apiContext.VInfrastructureElementClient.GetVInfrastructureElementDetailsData(ci.VInfrastructureElementId.Value);

                detail.VInfrastructureElementDetailsData = new VInfrastructureElementDetailsDataVM(vinfrastructureElementData);
                await InitializedGridReport(detail.VInfrastructureElementDetailsData.RelatedDataStoresGrid);
            }

            // ObjectId is looked up both as a network key and as a data-store key. Neither, one or
            // both may match, and a lookup result counts only when it has an Id.
            if (!string.IsNullOrEmpty(ci.ObjectId))
            {
                var network = await apiContext.VNetworkClient.GetVNetworkByIdentificationKey(ci.ObjectId);
                if (network != null && network.Id != null)
                {
                    detail.VNetworkDetailsData = new VNetworkVM(network);
                }


                var datastore = await apiContext.VDataStoreClient.GetVDataStoreByIdentificationKey(ci.ObjectId);
                if (datastore != null && datastore.Id != null)
                {
                    detail.VDataStoreDetailsData = new VDataStoreVM(datastore);
                }
            }

            // The relation grid is initialised and given its report setup, and then its CRUD
            // buttons are switched on from the user's permissions.
            await detail.CIRelationGrid.Initialize(apiContext, translationService);
            await InitializedGridReport(detail.CIRelationGrid);

            detail.CIRelationGrid.CrudEditEnabled = User.HasPermission(PermissionCode.PossibilityToEditConfigurationItem);
            // Deleting relations in this grid is governed by the
            // PossibilityToRemoveIssueRelatedConfigurationItem code.
            detail.CIRelationGrid.CrudDeleteEnabled = User.HasPermission(PermissionCode.PossibilityToRemoveIssueRelatedConfigurationItem);
            detail.CIRelationGrid.CrudDisableEnabled = User.HasPermission(PermissionCode.PossibilityToDisableCIRelation);

            return View(detail);
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> AllRelations([DataSourceRequest] DataSourceRequest request, Guid? ciId)
        {
            // Unlike the actions that forward Request, this one loads every relation first and
            // lets Kendo page, sort and filter them in memory using the bound request.
            var response = await apiContext.CIRelations.GetAllForConfigurationItemAsync(ciId.Value, false);

            var list = new List<CIRelationVM>();

            response.ForEach(x =>
            {
                // Each relation view model is built with the user's culture.
                list.Add(new CIRelationVM(x, mapper, User.GetCulture()));
            });

            DataSourceResult result = list.ToDataSourceResult(request);
            return Json(result);
        }

        [MarkedAsSecured("Not important data")]
        public async Task<IActionResult> GetCITypeIconId(Guid configurationItemId)
        {
            // Returns the icon id of the item's CI type as bare JSON.
            var icontypeId = await apiContext.ConfigurationItems.GetConfigurationItemTypeIconId(configurationItemId);
            return Json(icontypeId);
        }

        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> Select(Guid? viewDefinitionId, Guid? ciTypeId)
        {
            var relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
            // The selection grid is built for the optional CI type and initialised with the CI
            // attribute definitions and the relation types.
            var grid = new ConfigurationItemSelectGridVM("SelectionGrid", false, false, ciTypeId: ciTypeId);
            await grid.Initialize(apiContext, this.User, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem), relationTypes, localizer, translationService);

            // Without an explicit view, the user's own default view for the CI grid is used. A
            // view counts only if it is marked IsDefault and has a UserIdentityId; if none
            // qualifies, the id stays null.
            if (!viewDefinitionId.HasValue)
            {
                var userViews = await apiContext.UserUIViewDefinitions.GetByKeyAsync(HorizonGridKey.GridConfigurationItems);
                viewDefinitionId = userViews.FirstOrDefault(x => x.IsDefault && x.UserIdentityId != null)?.Id;
            }
            var viewDefinition = await GetViewDefinition(viewDefinitionId);

            // Only the resolved view is offered. When there is none, an empty view definition is
            // set so the grid can still render.
            if (viewDefinition != null)
            {
                grid.AvalaibleViewDefinitions.Add(viewDefinition);
                grid.SelectViewDefinition(viewDefinitionId);
            }
            else
            {
                grid.SelectedViewDefinition = new UIViewDefinitionVM();
            }

            // ViewDefinitionId is carried in the model so the post can reload the same view.
            return PartialView(new SelectItemsFormVM() { Grid = grid, ViewDefinitionId = viewDefinitionId });
        }


        [HttpPost]
        [MarkedAsSecured("Secured by data access levels")]
        public async Task<IActionResult> Select(SelectItemsFormVM model)
        {
            // On an invalid post, the grid is rebuilt and reattached so the Select partial can
            // render again with the view the user had chosen.
            if (!ModelState.IsValid)
            {
                var relationTypes = mapper.Map<List<CIRelationTypeVM>>(await apiContext.CIRelationTypes.GetAllAsync());
                var grid = new ConfigurationItemSelectGridVM("SelectionGrid");
                await grid.Initialize(apiContext, this.User, await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.CMDB, BusinessObjectType.ConfigurationItem), relationTypes, localizer, translationService);
                grid.SelectedViewDefinition = await GetViewDefinition(model.ViewDefinitionId) ?? new UIViewDefinitionVM();
                model.Grid = grid;

                return await JsonNotSucceedPartial("Select", model);
            }

            // A valid post simply returns the selected items as JSON data.
            return Json(new { success = true, data = model.SelectedItems });
        }

        [MarkedAsNotSecured("Partially secured")]
        public async Task<IActionResult> SelectCIType()
        {
            return PartialView(new Models.CMDB.ConfigurationItem.SelectCITypeVM());
        }

        [HttpPost]
        [MarkedAsNotSecured("Partially secured")]
        public async Task<IActionResult> SelectCIType(Models.CMDB.ConfigurationItem.SelectCITypeVM model)
        {
            if (!ModelState.IsValid)
            {
                // An invalid post re-renders a fresh, empty model rather than the posted one.
                return await JsonNotSucceedPartial("SelectCIType", new Models.CMDB.ConfigurationItem.SelectCITypeVM());
            }

            // A valid post returns only the chosen CI type id.
            return Json(new { success = true, data = model.CITypeId });
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> AllRelatedIssues([DataSourceRequest] DataSourceRequest request, Guid id)
        {
            // The issues are converted to IssueRelatedIssueVM and translated before serialisation.
            var response = await apiContext.Issues.GetAllRelatedToCI(id);
            var result = response.ToDataSourceResult(dto =>
            {
                return new IssueRelatedIssueVM(dto);
            });
            await result.Translate(translationService);
            return Json(result);
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> AllSchedules([DataSourceRequest] DataSourceRequest request, Guid id)
        {
            // The schedules are mapped to view models and then paged and sorted in memory by Kendo
            // using the bound request.
            var response = mapper.Map<List<ScheduleDefinitionVM>>((await apiContext.ConfigurationItems.GetAllScheduleToCI(id)));

            return Json(response.ToDataSourceResult(request));
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewCIList)]
        public async Task<IActionResult> GetIssuesGridView(Guid id, bool unlocked = false)
        {
            // The grid is initialised and given its report setup before the unlocked flag is set.
            var grid = new RelatedIssueGridVM("GridCIIssues", null, id);
            await grid.Initialize(apiContext, translationService, null, "", null);
            await InitializedGridReport(grid);
            grid.Unlocked = unlocked;

            return PartialView("~/Views/Partial/ConfigurationItems/IssuesGridView.cshtml", grid);
        }

        [AuthorizePolice(PermissionCode.AccessToPreviewCIList)]
        public async Task<IActionResult> GetIssuesListView(Guid id)
        {
            // Only the id is passed to the list view, which renders from it.
            return PartialView("~/Views/Partial/ConfigurationItems/IssuesListView.cshtml", id);
        }

        [MarkedAsSecured("Secured by data access level")]
        public async Task<IActionResult> RelatedToMe()
        {
            // The access-permissions grid is initialised and then given its report setup before
            // the view is rendered.
            var model = new Models.Core.Person.AccessPermissionsGridVM(false);
            await model.Initialize(apiContext, translationService);
            await InitializedGridReport(model);
            return View(model);
        }

        [MarkedAsSecured("Secured by data access level")]
        public async Task<JsonResult> ValueMapper(Guid[]? values)
        {
            // A null or empty id set returns an empty array without calling the API.
            if (values == null || !values.Any())
            {
                return Json(new List<object>());
            }

            // A single Kendo filter that matches any of the ids is built and sent to the API as a
            // URL query.
            var query = KendoFilterFactory.ToUrl(KendoFilterFactory.EqualToAnyOfValues("Id", values));
            var cis = await apiContext.ConfigurationItems.GetAllForListUseUrlQuery(Request, query);
            // The results are reordered to match the input order. For example, values [B, A] give
            // B's item and then A's item, and an id with no match yields null at its position.
            var orderedContent = values.Select(x => cis.Content.FirstOrDefault(y => y.Id == x)).ToList();
            return Json(orderedContent);
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> GetConfigurationItemHistoryGridView(Guid id, bool unlocked = false)
        {
            // The history grid is built for this item and given its report setup before the
            // unlocked flag is set.
            var grid = new ConfigurationItemHistoryGridVM(id, localizer);
            await InitializedGridReport(grid);
            grid.Unlocked = unlocked;
            return PartialView("~/Views/Partial/ConfigurationItems/GetConfigurationItemHistoryGridView.cshtml", grid);
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<IActionResult> GetConfigurationItemTimelineView(Guid id)
        {
            return PartialView("~/Views/Partial/ConfigurationItems/GetConfigurationItemTimelineView.cshtml", id);
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> GetConfigurationItemHistory([DataSourceRequest] DataSourceRequest request, Guid configurationItemId)
        {
            // Null is passed in place of the Request, so this call sends no grid query parameters,
            // unlike GetConfigurationItemHistoryForGrid.
            var response = (await apiContext.ConfigurationItemHistory.GetAllForConfigurationItemInline(null, configurationItemId)).Content;
            var timelineEvents = response.Select(x => new ConfigurationItemHistoryInlineVM(x));

            return Json(timelineEvents);
        }

        [MarkedAsNotSecured("This action is not secured.")]
        public async Task<JsonResult> GetConfigurationItemHistoryForGrid([DataSourceRequest] DataSourceRequest request, Guid configurationItemId)
        {
            var response = await apiContext.ConfigurationItemHistory.GetAllForConfigurationItemInline(Request, configurationItemId);
            var result = response.ToDataSourceResult(x =>
            {
                return new ConfigurationItemHistoryInlineVM(x);
            });

            // When no sort is requested, or the sort is on Id, the rows are reordered newest first
            // by Date. Any other sort is left as the API returned it, and the cast assumes
            // result.Data is a List of ConfigurationItemHistoryInlineVM.
            if (request.Sorts?.Any() != true || request.Sorts.Any(x => x.Member == "Id"))
            {
                result.Data = ((List<ConfigurationItemHistoryInlineVM>)result.Data).OrderByDescending(x => x.Date);
            }

            return Json(result);
        }

        [MarkedAsSecured("This action is secured internally.")]
        public async Task<JsonResult> PlannedChanges([DataSourceRequest] DataSourceRequest request, DateTime? start, DateTime? end, Guid configurationItemFilter)
        {
            // A missing start, or a start equal to the end, falls back to a window from 30 days
            // before to 30 days after the current UTC time.
            if (!start.HasValue || start == end)
            {
                start = DateTime.UtcNow.AddDays(-30);
                end = DateTime.UtcNow.AddDays(30);
            }
            else
            {
                // Otherwise the end moves one day later so that the whole end day falls inside the
                // range. For example, an end of day N becomes day N+1.
                end = end.Value.AddDays(1);
            }

            // The planned-changes query takes a list of items, so this single item is wrapped in
            // one.
            var ciList = new List<Guid>();
            ciList.Add(configurationItemFilter);
            var response = await apiContext.Issues.GetAllPlannedChanges(Request, start, end, ciList);
            var result = response.ToDataSourceResult(dto =>
            {
                return new PlannedChangesVM(dto);
            });

            return Json(result);
        }

        /// <summary>
        /// For each reference attribute on the form, this finds the item's enabled relations of
        /// that attribute's relation type and writes the related items' ids and names into the
        /// matching form attribute. Both Edit and Details call it after building their model.
        /// </summary>
        private async Task FillCIRelationAttributesAsync(IEnumerable<DTO.Core.FormAttribute.FormAttributeDto> ciAttributes, IList<FormAttributeValueVM> formAttributes, Guid ciId)
        {
            // Only attributes of the Reference data type map to relations. All other attributes
            // keep the values the model already set.
            var relationAttributes = ciAttributes.Where(x => x.Attribute.DataType == Pelbefen.Shared.AttributeDataType.Reference).ToList();

            // Returning early skips the relations request when there are no reference attributes.
            if (!relationAttributes.Any())
            {
                return;
            }

            // The relations are fetched once and then filtered per attribute, instead of querying
            // once per attribute.
            var relations = await apiContext.CIRelations.GetAllForConfigurationItemAsync(ciId, false);

            foreach (var attr in relationAttributes)
            {
                // ControlOptions is deserialised through a temporary AttributeDefinitionVM only to
                // read AttributeValueIsRelationParent.
                var controlOptions = new AttributeDefinitionVM
                {
                    ControlOptions = attr.Attribute.ControlOptions
                };
                controlOptions.DeserializeControlOptions();

                // When the attribute's value is the relation parent, this item is the child and
                // its parents are listed; otherwise this item is the parent and its children are
                // listed. For example, with relations X to Y and Z to X for item X, parent mode
                // yields Z and child mode yields Y.
                var filteredRelations = controlOptions.AttributeValueIsRelationParent ? relations.Where(x => x.RelationTypeId == attr.Attribute.CIRelationTypeId && x.ChildCIId == ciId && !x.Disabled) : relations.Where(x => x.RelationTypeId == attr.Attribute.CIRelationTypeId && x.ParentCIId == ciId && !x.Disabled);
                // The form attribute is matched by the same Id as the form attribute DTO. When no
                // form attribute matches, the relations are ignored.
                var formAttribute = formAttributes.FirstOrDefault(x => x.Id == attr.Id);
                if (formAttribute != null)
                {
                    if (controlOptions.AttributeValueIsRelationParent)
                    {
                        formAttribute.DictionaryValueIds = filteredRelations.Select(x => x.ParentCIId).ToList();
                        // The names are joined with "; ", and a related item without a loaded
                        // parent or child gives an empty segment.
                        formAttribute.StringValue = string.Join("; ", filteredRelations.Select(x => x.ParentCI?.Name));
                    }
                    else
                    {
                        formAttribute.DictionaryValueIds = filteredRelations.Select(x => x.ChildCIId).ToList();
                        formAttribute.StringValue = string.Join("; ", filteredRelations.Select(x => x.ChildCI?.Name));
                    }

                    // IdValueList is given the same list instance as DictionaryValueIds, not a
                    // copy.
                    formAttribute.IdValueList = formAttribute.DictionaryValueIds;
                }
            }
        }
    }
}

/*
 * Handles an update command for an asset. It loads the stored asset, validates the request's
 * attribute values, applies them, and saves the asset together with attachment, guarantor and
 * history changes. It also keeps a linked configuration item in step with the asset. Handle reads
 * the stored values and works out its change flags before MapAttributes applies the request to the
 * asset. The configuration-item helpers validate and throw, and Handle turns those throws into an
 * unprocessable result. After a commit that writes rows, one rule event runs for each recorded
 * change, then the general edited event, and license-linked assets get their license data
 * refreshed last.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.CMDB;
using Pelbefen.BusinessLogic.CMDB.Services;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
using AssetHistory = Pelbefen.Domain.Entities.AssetManagement.Assets.AssetHistory;
    /// <summary>
    /// Update handler for assets. The base update handler is given the asset repository and an
    /// extra include path through the two overrides below.
    /// </summary>
    internal class UpdateAssetCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) :
        UpdateCommandHandler<UpdateAssetCommand, Domain.Entities.AssetManagement.Assets.Asset>(context, mapper, serviceProvider)

    {
        /// <summary>
        /// Resolved once from the service provider when the handler is built. Handle and
        /// EditConfigurationItem use it to turn collected changes into asset and configuration-item
        /// history rows.
        /// </summary>
        private readonly AssetHistoryService historyService =
        (AssetHistoryService)serviceProvider.GetService(typeof(AssetHistoryService));

        /// <summary>
        /// Gives the localized text of the license error that Handle returns.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();

        /// <summary>
        /// Hands the asset repository to the base update handler.
        /// </summary>
        protected override Pelbefen.DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository()
        {
            return _context.AssetRepository;
        }

        /// <summary>
        /// Makes the base handler load each attribute value together with its definition.
        /// </summary>
        protected override IEnumerable<string> AdditionalIncludes => ["AttributeValues.Attribute"];

        public override async Task<ICommandResult> Handle(UpdateAssetCommand request, CancellationToken cancellationToken)
        {

            // Loads the asset with its attribute values, their definitions and its AssetType,
            // which later decides whether a configuration item is kept in step.
            var existingAssetData = await _context.AssetRepository.GetAsync(request.Id, new DataQuery()
            {
                With = ["AttributeValues.Attribute", "AssetType"]
            });
            // Everything below reads members of asset without a null check, so request.Id is
            // expected to match a stored asset.
            var asset = existingAssetData.Data.FirstOrDefault();

            // The CI name comes only from the request's CIName system attribute and stays null
            // when that attribute is not sent.
            var ciNameAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);
            string? ciName = null;
            if (request.AttributeValueList.Any(x => x.AttributeId == ciNameAttributeId))
            {
                ciName = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciNameAttributeId)?.StringValue;
            }

            var ciDescriptionAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDescription);
            string? ciDescription = null;
            if (request.AttributeValueList.Any(x => x.AttributeId == ciDescriptionAttributeId))
            {
                ciDescription = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciDescriptionAttributeId)?.StringValue;
            }

            var assetNameAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetName);
            // Unlike the CI name, the asset name starts from the stored value and is replaced only
            // when the request carries the AssetName attribute.
            string? assetName = asset.Name;
            if (request.AttributeValueList.Any(x => x.AttributeId == assetNameAttributeId))
            {
                assetName = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetNameAttributeId)?.StringValue;
            }

            var assetDescriptionAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetDescription);
            string? assetDescription = asset.Description;
            if (request.AttributeValueList.Any(x => x.AttributeId == assetDescriptionAttributeId))
            {
                assetDescription = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetDescriptionAttributeId)?.StringValue;
            }

            // The configuration item falls back to the asset's name and description. For example,
            // if the request has no CIName but sends AssetName "Printer-7", ciName becomes
            // "Printer-7". If neither is sent, ciName is the stored asset name.
            ciName = ciName ?? assetName;
            ciDescription = ciDescription ?? assetDescription;

            assetName = assetName ?? ciName;
            assetDescription = assetDescription ?? ciDescription;


            var assetImageAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetImage);
            _ = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetImageAttributeId)?.IdValue;

            // Validation runs against the unmodified asset. On failure Handle returns before
            // anything is mapped or saved.
            var error = await new AttributeService(_context, MHModule.CMDB, BusinessObjectType.Asset).Validate(asset, request.AttributeValueList);

            if (!string.IsNullOrEmpty(error))
            {
                return new CommandResult(ResultStatus.UnprocessableEntity, error);
            }

            // These definitions decide which request values MapAttributes applies to the asset and
            // where the Get…Value helpers look up system attributes.
            var assetAttributesData = await _context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.Asset, new DataQuery());
            var assetAttributes = assetAttributesData.Data;

            // Adding the CI organizational-structure definition lets that request value be mapped
            // onto the asset as well.
            assetAttributes.Add(await _context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIOrganizationalStructure));

            var oldUsedById = asset.UsedById;
            // A null IdValue and an absent attribute both fall back to the stored id, so clearing
            // UsedBy is not a change here. For example, stored X with a request value of null
            // gives newUsedById X and usedByChanged false. Clearing is caught by removedUsedBy
            // instead.
            var updatedUsedBy = GetIdValue(request, assetAttributes, SystemAttributeCode.AssetUsedBy);
            var newUsedById = updatedUsedBy ?? asset.UsedById;
            bool usedByChanged = oldUsedById != newUsedById;

            var oldManagedById = asset.ManagedById;
            var updatedManagedBy = GetIdValue(request, assetAttributes, SystemAttributeCode.AssetManagedBy);
            var newManagedById = updatedManagedBy ?? asset.ManagedById;
            bool managedByChanged = oldManagedById != newManagedById;

            var oldOrgStructureId = asset.OrganizationalStructureId;
            var updatedOrgStructureId = GetIdValue(request, assetAttributes, SystemAttributeCode.AssetOrganizationalStructure);
            var newOrgStructureId = updatedOrgStructureId ?? asset.OrganizationalStructureId;
            bool orgStructureChanged = oldOrgStructureId != newOrgStructureId;

            var oldLocStructureId = asset.LocationStructureId;
            var updatedLocStructureId = GetIdValue(request, assetAttributes, SystemAttributeCode.AssetLocationStructure);
            // Only a location attribute sent in the request can change it: omitting it is no
            // change, sending it empty clears the location and counts as one.
            bool locStructureChanged = Sent(request, assetAttributes, SystemAttributeCode.AssetLocationStructure) && oldLocStructureId != updatedLocStructureId;

            var oldInventoryNo = asset.InventoryNo;
            var updatedinvNo = GetStringValue(request, assetAttributes, SystemAttributeCode.AssetInventoryNo);
            // Same as location: omitting the inventory number from the request is no change.
            bool inventoryNoChanged = Sent(request, assetAttributes, SystemAttributeCode.AssetInventoryNo) && oldInventoryNo != updatedinvNo;

            var oldState = asset.AssetStateId;
            // State follows the same keep-on-null rule as UsedBy, so a request sending a null
            // state raises no state event.
            var updatedState = GetIdValue(request, assetAttributes, SystemAttributeCode.AssetState);
            var newAssetStateId = updatedState ?? asset.AssetStateId;
            bool assetStateChanged = oldState != newAssetStateId;

            var oldAssetName = asset.Name;
            var updatedName = GetStringValue(request, assetAttributes, SystemAttributeCode.AssetName);
            // Same as location: omitting the name attribute raises no name-changed event.
            bool assetNameChanged = Sent(request, assetAttributes, SystemAttributeCode.AssetName) && oldAssetName != updatedName;

            var oldDescription = asset.Description;
            var updatedDescription = GetStringValue(request, assetAttributes, SystemAttributeCode.AssetDescription);
            // Same as location: omitting the description raises no description-changed event.
            bool descriptionChanged = Sent(request, assetAttributes, SystemAttributeCode.AssetDescription) && oldDescription != updatedDescription;

            // True only when the request carries the attribute with a null IdValue while the
            // stored asset still has one. This is the clear case that usedByChanged and
            // managedByChanged do not count.
            var removedUsedBy = ExistNullValue(request, assetAttributes, SystemAttributeCode.AssetUsedBy) && asset.UsedById != null;
            var removedManagedBy = ExistNullValue(request, assetAttributes, SystemAttributeCode.AssetManagedBy) && asset.ManagedById != null;

            // This stops the update only for a license-linked, assigned asset whose UsedBy is
            // changing while its stored UsedById is null.
            if (asset.LicenseInventoryId != null && asset.Assigned && usedByChanged)
            {
                if (asset.UsedById == null)
                {
                    return new CommandResult(ResultStatus.UnprocessableEntity, localizer["License has already been assigned!"].Value);
                }
            }

            // Applies every request value whose attribute id is among assetAttributes to the
            // asset. Values for other attributes are ignored here.
            MapAttributes(asset, request.AttributeValueList, assetAttributes);

            // Taken after mapping so that it holds the changes MapAttributes recorded. Attachment
            // and guarantor updates are appended to it, and history is built from it further on.
            var attributeChanges = asset.Changes;
            await new AssetRepositoryService(_context, asset, assetAttributes).EditAsync();
            var relationService = new AssetRelationService(_context);

            // Attachments are rewritten only when the request includes the attachments attribute,
            // so leaving it out keeps the current links.
            if (asset.FileAttachments != null && request.AttributeValueList.Any(x => x.AttributeId == assetAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.AssetAttachments).Id))
            {
                var updates = await relationService.UpdateFileAttachments(asset.Id, asset.FileAttachments.Select(x => x.Id).ToList());
                attributeChanges.AddRange(updates);
            }

            // Guarantors follow the same rule as attachments: they are replaced only when their
            // attribute is sent.
            if (asset.Guarantors != null && request.AttributeValueList.Any(x => x.AttributeId == assetAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.AssetGuarantors).Id))
            {
                var updates = await relationService.UpdateGuarantors(asset.Id, asset.Guarantors.Select(x => x.Id).ToList());
                attributeChanges.AddRange(updates);
            }

            // Only asset types marked as both asset and configuration item get a configuration
            // item, edited if one is already linked to this asset and created otherwise.
            if (asset.AssetType.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.AssetAndConfigurationItem)
            {
                var confCiId = await _context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(asset.Id);
                try
                {
                    if (confCiId != null)
                    {
                        await EditConfigurationItem((Guid)confCiId, request, asset, ciName, ciDescription);
                    }
                    else
                    {
                        await AddNewConfigurationItem(request, asset, ciName, ciDescription);
                    }
                }
                catch (Exception ex)
                {
                    // A validation or other failure in the configuration-item step ends Handle
                    // here, before its own CommitAsync, so no history rows are added and no rule
                    // events run.
                    return new CommandResult(ResultStatus.UnprocessableEntity, ex.Message);
                }
            }

            // History rows are queued on the context and written by the single commit below,
            // together with the asset changes.
            List<AssetHistory> assetHistoryList = await historyService.GetAssetHistory(asset, attributeChanges, assetAttributes);
            if (assetHistoryList.Any())
            {
                foreach (AssetHistory item in assetHistoryList)
                {
                    await _context.AssetHistoryRepository.AddAsync(item);
                }
            }

            // Rules run only when the commit reports written rows. Each flagged change fires its
            // own event in this fixed order, then EditedAssetData fires for every successful
            // commit.
            if (await _context.CommitAsync() != 0)
            {
                if (usedByChanged)
                {
                    await new RulesInvoker(Shared.EventType.AssignUsedByToAsset, asset, _context, iss).Invoke();
                }
                if (removedUsedBy)
                {
                    await new RulesInvoker(Shared.EventType.RemovedUsedByFromAsset, asset, _context, iss).Invoke();
                }
                if (managedByChanged)
                {
                    await new RulesInvoker(Shared.EventType.AssignManagedByToAsset, asset, _context, iss).Invoke();
                }
                if (removedManagedBy)
                {
                    await new RulesInvoker(Shared.EventType.RemovedManagedByFromAsset, asset, _context, iss).Invoke();
                }
                if (orgStructureChanged)
                {
                    await new RulesInvoker(Shared.EventType.AssignedOrganizationalStructureToAsset, asset, _context, iss).Invoke();
                }
                if (locStructureChanged)
                {
                    await new RulesInvoker(Shared.EventType.UpdatedAssetLocationStructure, asset, _context, iss).Invoke();
                }
                if (inventoryNoChanged)
                {
                    await new RulesInvoker(Shared.EventType.UpdatedAssetInventoryNo, asset, _context, iss).Invoke();
                }
                if (assetStateChanged)
                {
                    await new RulesInvoker(Shared.EventType.UpdatedAssetState, asset, _context, iss).Invoke();
                }
                if (assetNameChanged)
                {
                    await new RulesInvoker(Shared.EventType.UpdatedAssetName, asset, _context, iss).Invoke();
                }
                if (descriptionChanged)
                {
                    await new RulesInvoker(Shared.EventType.UpdatedAssetDescription, asset, _context, iss).Invoke();
                }
                await new RulesInvoker(Shared.EventType.EditedAssetData, asset, _context, iss).Invoke();
            }

            // Runs whatever the commit result was, for any asset linked to a license inventory
            // entry.
            if (asset.LicenseInventoryId != null)
            {
                await new InventoryLicensesService(_context, iss).UpdateLicenseDataIntegrityBasedOnAsset(asset.Id);
            }

            return new CommandResult(asset.Id);
        }

        /// <summary>
        /// Loads the linked configuration item and maps the request onto it with CI attribute
        /// definitions. It then validates it, queues its history and hands it to the repository for
        /// editing. A validation error is thrown so that Handle can report it.
        /// </summary>
        private async Task EditConfigurationItem(Guid id, UpdateAssetCommand request, Domain.Entities.AssetManagement.Assets.Asset asset, string name, string description)
        {
            var fetchedCi = await _context.ConfigurationItemRepository.GetConfigurationItemToEditAsync(id);
            var ci = fetchedCi.Data.FirstOrDefault();
            await MapConfigurationItem(ci, request, asset);

            // Set after mapping, so the name and description worked out in Handle override any
            // CIName or CIDescription value that mapping applied.
            ci.Name = name;
            ci.Description = description;
            // Copied from the asset after the asset's EditAsync has run.
            ci.DisplayValue = asset.DisplayValue;

            var error = await new AttributeService(_context, MHModule.CMDB, BusinessObjectType.ConfigurationItem).Validate(ci, request.AttributeValueList);

            if (!string.IsNullOrEmpty(error))
            {
                throw new Exception(error);
            }

            var ciAttributes = await _context.AttributeDefinitionDAORepository.GetAllForConfigurationItemAsync(new DataQuery());
            // History is built from ci.Changes before the edit is handed to the repository. The
            // rows are added to the context and committed with the asset in Handle.
            var assetHistoryList = await historyService.GetCIHistory(ci, ci.Changes, ciAttributes);
            if (assetHistoryList.Any())
            {
                foreach (var item in assetHistoryList)
                {
                    await _context.ConfigurationItemHistoryRepository.AddAsync(item);
                }
            }

            await _context.ConfigurationItemRepository.EditConfigurationItemAsync(ci);
        }

        /// <summary>
        /// Builds a new configuration item for the asset, sets the name and description worked out
        /// in Handle, validates it, and adds it through the repository service. Errors are thrown
        /// so that Handle returns them.
        /// </summary>
        private async Task AddNewConfigurationItem(UpdateAssetCommand request, Domain.Entities.AssetManagement.Assets.Asset asset, string name, string description)
        {
            var ci = await GetNewConfigurationItem(request, asset);
            ci.Name = name;
            ci.Description = description;
            var error = await new AttributeService(_context, MHModule.CMDB, BusinessObjectType.ConfigurationItem).Validate(ci, request.AttributeValueList);

            if (!string.IsNullOrEmpty(error))
            {
                throw new Exception(error);
            }

            await new ConfigurationItemRepositoryService(_context, ci).AddAsync();
        }

        private async Task MapConfigurationItem(Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemToEdit ci, UpdateAssetCommand request, Domain.Entities.AssetManagement.Assets.Asset asset)
        {
            var ciAttributesData = await _context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.ConfigurationItem, new DataQuery());
            var ciAttributes = ciAttributesData.Data;
            // Mirrors Handle: the asset organizational-structure definition is added so that its
            // request value is also mapped onto the configuration item.
            ciAttributes.Add(await _context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.AssetOrganizationalStructure));

            MapAttributes(ci, request.AttributeValueList, ciAttributes);
        }

        private async Task<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetNewConfigurationItem(UpdateAssetCommand request, Domain.Entities.AssetManagement.Assets.Asset asset)
        {
            var ciBuilder = new ConfigurationItemBuilder(_context);

            // The asset's type id serves as the CI type, the item is linked to the asset id, and
            // the request's attribute values are copied in.
            return await ciBuilder
                        .AddCiType(asset.AssetTypeId)
                        .AddAsset(asset.Id)
                        .AddAttributes(request.AttributeValueList)
                        .BuildAsync();
        }

        /// <summary>
        /// Applies request values to the asset one by one. Values whose AttributeId matches no
        /// definition in assetAttributes are skipped.
        /// </summary>
        private void MapAttributes(Domain.Entities.AssetManagement.Assets.Asset asset, List<AttributeValueForManipulationDto> attributeValues, List<AttributeDefinition> assetAttributes)
        {
            foreach (var item in attributeValues)
            {
                var attrDef = assetAttributes.Where(
                    x => x.Id == item.AttributeId).FirstOrDefault();

                if (attrDef != null)
                {
                    asset.UpdateAttributeValue(attrDef, item);
                }
            }
        }

        /// <summary>
        /// Same rule as the asset overload, applied to a configuration item with the CI definition
        /// list.
        /// </summary>
        private void MapAttributes(Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemToEdit ci, List<AttributeValueForManipulationDto> attributeValues, List<Domain.Entities.CMDB.Attributes.AttributeDefinition> ciAttributes)
        {
            foreach (var item in attributeValues)
            {
                var attrDef = ciAttributes.Where(
                    x => x.Id == item.AttributeId).FirstOrDefault();

                if (attrDef != null)
                {
                    ci.UpdateAttributeValue(attrDef, item);
                }
            }
        }

        /// <summary>
        /// Finds the definition with the given system code, then the first request value for its
        /// id. It returns null both when the attribute is absent and when it is sent empty, so
        /// callers use Sent or ExistNullValue to tell these apart.
        /// </summary>
        private Guid? GetIdValue(UpdateAssetCommand request, List<AttributeDefinition> assetAttributes, Guid attributeCode)
        {
            return request.AttributeValueList.FirstOrDefault(
                x => x.AttributeId == assetAttributes.FirstOrDefault(
                    y => y.SystemAttributeCode == attributeCode)?.Id)?.IdValue;
        }

        /// <summary>
        /// Same lookup as GetIdValue, returning the string value. Absent and empty again both give
        /// null.
        /// </summary>
        private string? GetStringValue(UpdateAssetCommand request, List<AttributeDefinition> assetAttributes, Guid attributeCode)
        {
            return request.AttributeValueList.FirstOrDefault(
                x => x.AttributeId == assetAttributes.FirstOrDefault(
                    y => y.SystemAttributeCode == attributeCode)?.Id)?.StringValue;
        }

        /// <summary>
        /// True when the attribute is present in the request, whatever its value.
        /// </summary>
        private bool Sent(UpdateAssetCommand request, List<AttributeDefinition> assetAttributes, Guid attributeCode)
        {
            // For example, a request carrying the location attribute with a null IdValue gives
            // true here, while GetIdValue gives null for it.
            return request.AttributeValueList.Any(
                x => x.AttributeId == assetAttributes.FirstOrDefault(
                    y => y.SystemAttributeCode == attributeCode)?.Id);
        }

        private bool ExistNullValue(UpdateAssetCommand request, List<AttributeDefinition> assetAttributes, Guid attributeCode)
        {
            var attribute = request.AttributeValueList.FirstOrDefault(
                x => x.AttributeId == assetAttributes.FirstOrDefault(
                    y => y.SystemAttributeCode == attributeCode)?.Id);

            // An attribute left out of the request counts as no removal, and only an entry that is
            // present with a null IdValue counts as one.
            if (attribute != null)
            {
                return attribute.IdValue == null;
            }

            return false;
        }
    }
}

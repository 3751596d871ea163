/*
 * Applies a partial attribute update to one configuration item and, when its CI type is shared
 * with assets and an asset is linked, to that asset as well, then records history and fires asset
 * rules. Handle reads name, description, deployment date and license from the request's attribute
 * values, matching them to attribute ids found by system code. It validates the values, maps them
 * onto the entity and, when the name is empty, derives it from a linked organization, person,
 * document or user group. Both entities and their history rows go through the one shared context,
 * and rule events fire only after CommitAsync reports changed rows. Auto-relation values are split
 * off before mapping and handled after the commit, followed by a license integrity update.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.CommandHandlers
{
using Asset = Pelbefen.Domain.Entities.AssetManagement.Assets.Asset;
using AssetHistory = Pelbefen.Domain.Entities.AssetManagement.Assets.AssetHistory;
using ConfigurationItemHistory = Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemHistory;
    /// <summary>
    /// Command handler for updating configuration items in the CMDB (Configuration Management Database).
    /// Manages partial updates to Configuration Item attributes, location tracking, history logging, and notification triggers.
    /// Handles multiple attribute types, asset synchronization, and conditional change tracking.
    /// </summary>
    public class UpdateConfigurationItemCommandHandler : UpdateCommandHandler<UpdateConfigurationItemCommand, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>
    {
        /// <summary>
        /// Service for managing asset history records and change tracking.
        /// </summary>
        private readonly BusinessLogic.Services.CMDB.ConfigurationItems.AssetHistoryService? historyService;

        /// <summary>
        /// String localizer for shared resource messages and validation.
        /// </summary>
        private readonly IStringLocalizer<SharedResource>? localizer;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateConfigurationItemCommandHandler"/> class.
        /// </summary>
        /// <param name="context">Data Access Context for database operations.</param>
        /// <param name="mapper">Auto Mapper instance for mapping between entities and DTOs.</param>
        /// <param name="serviceProvider">Service provider for resolving additional dependencies.</param>
        public UpdateConfigurationItemCommandHandler(
            DAOContext context,
            IMapper mapper,
            IServiceProvider serviceProvider)
            : base(context, mapper, serviceProvider)
        {
            // Resolved with GetService, so this is null when the type is not registered; Handle
            // dereferences it with the null-forgiving operator when it builds history, so it must
            // be registered.
            this.historyService = (BusinessLogic.Services.CMDB.ConfigurationItems.AssetHistoryService?)serviceProvider.GetService(typeof(BusinessLogic.Services.CMDB.ConfigurationItems.AssetHistoryService));
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        }

        /// <summary>
        /// Returns the Configuration Item Repository for CRUD operations.
        /// </summary>
        /// <returns>The Configuration Item Repository.</returns>
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetCRUDDAORepository()
        {
            // Handle below reaches the same repository through the context directly.
            return this._context.ConfigurationItemRepository;
        }

        /// <summary>
        /// Handles the update of a Configuration Item by applying attribute updates and tracking changes.
        /// Performs pre-update attribute extraction, validates changes, updates CMDB records, asset attributes, and logs history events with associated rules.
        /// Supports partial attribute updates and selective asset synchronization.
        /// </summary>
        /// <param name="request">The update command containing Configuration Item ID and new attribute values.</param>
        /// <param name="cancellationToken">Cancellation token for asynchronous execution.</param>
        /// <returns>A command result containing the updated Configuration Item ID.</returns>
        public override async Task<ICommandResult> Handle(UpdateConfigurationItemCommand request, CancellationToken cancellationToken)
        {
            // Retrieve the Configuration Item to update
            var ciToUpdate = (await this._context.ConfigurationItemRepository.GetConfigurationItemToEditAsync(request.Id)).Data.FirstOrDefault();

            // Retrieve predefined attribute IDs for extraction
            var ciNameAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);
            // The name starts from the stored value, so a request without a name attribute keeps
            // the current name. The null-forgiving operator means request.Id must identify an
            // existing item.
            string? ciName = ciToUpdate!.Name;

            // Extract name from request if available
            if (request.AttributeValueList.Any(x => x.AttributeId == ciNameAttributeId))
            {
                // A name attribute that is present but has a null StringValue sets ciName to null,
                // which the cross-fill below may then replace with the asset name.
                ciName = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciNameAttributeId)?.StringValue;
            }

            // Retrieve and apply description attribute
            var ciDescriptionAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDescription);
            string? ciDescription = ciToUpdate!.Description;
            if (request.AttributeValueList.Any(x => x.AttributeId == ciDescriptionAttributeId))
            {
                ciDescription = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciDescriptionAttributeId)?.StringValue;
            }

            // Retrieve and process asset attributes (name, description)
            var assetNameAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetName);
            // Asset values start as null rather than from the stored asset, so the cross-fill
            // below can supply them from the CI when the request omits them.
            string? assetName = null;
            if (request.AttributeValueList.Any(x => x.AttributeId == assetNameAttributeId))
            {
                assetName = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetNameAttributeId)?.StringValue;
            }

            var assetDescriptionAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetDescription);
            string? assetDescription = null;
            if (request.AttributeValueList.Any(x => x.AttributeId == assetDescriptionAttributeId))
            {
                assetDescription = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetDescriptionAttributeId)?.StringValue;
            }

            // Cross-update CI and asset descriptions (sync empty values)
            ciName ??= assetName;
            // Each side is filled from the other only when null; an empty string is kept. For
            // example, if the stored CI name is null and the request carries only an asset name of
            // "PC-7", ciName becomes "PC-7".
            ciDescription ??= assetDescription;
            // The asset side is filled after the CI side, so when the request has neither asset
            // value, the asset takes the CI's stored or requested name and description.
            assetName ??= ciName;
            assetDescription ??= ciDescription;

            // Retrieve and apply CI deployment date
            var ciDeploymentDateAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDeploymentDate);
            // If the deployment date attribute is present but its DateTimeValue is null, the
            // stored date is cleared.
            DateTime? ciDeploymentDate = ciToUpdate!.DeploymentDate;
            if (request.AttributeValueList.Any(x => x.AttributeId == ciDeploymentDateAttributeId))
            {
                ciDeploymentDate = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciDeploymentDateAttributeId)?.DateTimeValue;
            }

            // Retrieve and process CI ownership and responsibility attributes
            var organizationAttribute = await this._context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIOrganization);
            // These definitions are dereferenced without a null check in the name derivation
            // below, so each system code must resolve once the earlier branches have not matched.
            var personAttribute = await this._context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIPerson);
            var documentAttribute = await this._context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIDocument);
            var userGroupAttribute = await this._context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIUserGroup);

            // Clear existing change tracking
            ciToUpdate!.Changes?.Clear();

            // Validate updated attributes against attribute definitions and constraints
            string? validatorResult = await new AttributeService(this._context, MHModule.CMDB, BusinessObjectType.ConfigurationItem).Validate(ciToUpdate, request.AttributeValueList);
            // Returns the validator's message as UnprocessableEntity before any value is mapped or
            // the commit runs. Changes was emptied just above, and it is later passed to
            // GetCIHistory.
            if (!string.IsNullOrEmpty(validatorResult))
            {
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, validatorResult);
            }

            // Extract and remove auto-relation attributes (handled separately)
            var relationAttributeValues = request.AttributeValueList.Where(x => x.DataType == (int)BusinessObjectType.AutoRelation).ToList();
            // Removing these values changes the caller's list. Validation has already seen them,
            // but CI mapping, the license lookup and asset mapping do not. The copied list is
            // passed to AutoRelationAttributeHandler after the commit.
            if (relationAttributeValues.Any())
            {
                request.AttributeValueList.RemoveAll(x => x.DataType == (int)BusinessObjectType.AutoRelation);
            }

            // Map attributes to Configuration Item domain model
            var ciAttributes = await this._context.AttributeDefinitionDAORepository.GetAllForConfigurationItemAsync(new DataQuery());
            // Values whose attribute id has no definition in ciAttributes are skipped.
            MapAttributes(ciToUpdate!, request.AttributeValueList, ciAttributes);

            // Resolve license linkage from attribute values
            var licenseId = await GetAssetLicenseId(request.AttributeValueList);
            // The stored license id is read before LicenseId is overwritten. The name is then
            // chosen by the first matching branch. A new, non-null license sets both the CI and
            // asset names to the license name. Otherwise, the first of organization, person,
            // document or user group that has a non-null IdValue is used, and only when ciName is
            // null or empty. For example, if ciName is "" and only a person is set, the name
            // becomes that person's FullName.
            var existingLicenseId = ciToUpdate!.LicenseId;

            // Update CI name based on license or other entities
            if (existingLicenseId != licenseId && licenseId is not null)
            {
                // License changed: use license name
                ciName = assetName = await this._context.LicenseRepository.GetLicenseName(licenseId!.Value);
            }
            else if (request.AttributeValueList.FirstOrDefault(x => x.AttributeId == organizationAttribute!.Id)?.IdValue is not null)
            {
                // Organization responsibility: use organization name
                ciName = string.IsNullOrEmpty(ciName)
                    ? (await this._context.OrganizationsRepository.GetAsync(
                        request.AttributeValueList.FirstOrDefault(x => x.AttributeId == organizationAttribute!.Id)!.IdValue!.Value)).Data.FirstOrDefault()?.Name
                    : ciName;
            }
            else if (request.AttributeValueList.FirstOrDefault(x => x.AttributeId == personAttribute!.Id)?.IdValue is not null)
            {
                // Person responsibility: use person name
                ciName = string.IsNullOrEmpty(ciName)
                    ? (await this._context.PersonDAORepository.GetAsync(
                        request.AttributeValueList.FirstOrDefault(x => x.AttributeId == personAttribute!.Id)!.IdValue!.Value)).Data.FirstOrDefault()?.FullName
                    : ciName;
            }
            else if (request.AttributeValueList.FirstOrDefault(x => x.AttributeId == documentAttribute!.Id)?.IdValue is not null)
            {
                // Document relationship: use document name or number
                var document = (await this._context.DocumentRepository.GetAsync(
                    request.AttributeValueList.FirstOrDefault(x => x.AttributeId == documentAttribute!.Id)!.IdValue!.Value)).Data.FirstOrDefault();
                // A document without a Name falls back to its Number. The null-forgiving operator
                // requires the document id to resolve.
                ciName = string.IsNullOrEmpty(ciName) ? document!.Name ?? document.Number : ciName;
            }
            else if (request.AttributeValueList.FirstOrDefault(x => x.AttributeId == userGroupAttribute!.Id)?.IdValue is not null)
            {
                // User group relationship: use group display value
                ciName = string.IsNullOrEmpty(ciName)
                    ? (await this._context.UserGroupRepository.GetAsync(
                        request.AttributeValueList.FirstOrDefault(x => x.AttributeId == userGroupAttribute!.Id)!.IdValue!.Value)).Data.FirstOrDefault()?.DisplayValue
                    : ciName;
            }

            // Update CI metadata and persist changes
            ciToUpdate.Name = ciName;
            // Only the license branch also changed assetName; names taken from an organization,
            // person, document or user group reach the CI but not the asset.
            ciToUpdate.Description = ciDescription;
            // licenseId is null whenever the request carries no license attribute value, so in
            // that case the stored link is set to null as well.
            ciToUpdate.LicenseId = licenseId;
            ciToUpdate.DeploymentDate = ciDeploymentDate;

            await new ConfigurationItemRepositoryService(this._context, ciToUpdate).EditConfigurationItemAsync();

            // Initialize asset update tracking
            bool isUsedBy = false;
            // These flags are set only inside the asset branch below, and after the commit they
            // decide which rule events fire.
            bool isManagedBy = false;
            bool actingPersonChanged = false;
            bool licenseChanged = false;
            // This stays null unless the asset branch runs; the license integrity step below
            // chooses between asset-based and CI-based handling on it.
            Asset? asset = null;

            // Determine CI type classification to determine if asset synchronization is needed
            var ciType = (await this._context.AssetCITypesRepository.GetAsync(ciToUpdate.CITypeId)).Data.FirstOrDefault();
            // The CI type must exist. Asset synchronization happens only for types shared by
            // assets and configuration items, and only when an asset is linked.
            if (ciType!.AwailableForAssetCI == (int)Pelbefen.Shared.AssetCIType.AssetAndConfigurationItem && ciToUpdate.AssetId is not null)
            {
                // Retrieve linked asset for synchronization
                asset = this._context.AssetRepository.GetAsync((Guid)ciToUpdate.AssetId!, new DataQuery() { With = new List<string> { "AttributeValues.Attribute", "AssetType" } }).Result.Data.FirstOrDefault();

                // Validate asset attributes
                string? assetValidatorResult = await new AttributeService(this._context, MHModule.CMDB, BusinessObjectType.Asset)
                    .Validate(asset!, request.AttributeValueList);

                // An asset validation failure returns before the asset is mapped, before history
                // is built and before the commit below.
                if (!string.IsNullOrEmpty(assetValidatorResult))
                {
                    return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, assetValidatorResult);
                }

                // Keep the image resource across attribute mapping
                Guid? imageFileResourceId;

                // Retrieve available attribute definitions for mapping
                var attributeDefinitions = (await this._context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.Asset, new DataQuery())).Data;
                // Both variables refer to one list, so the organizational-structure definition
                // appended next becomes part of the definitions used for mapping and asset
                // history.
                var assetAttributes = attributeDefinitions;
                assetAttributes.Add(await this._context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIOrganizationalStructure));

                // Track ownership/acting-person changes
                var usedByAttributeId = GetIdValue(request, assetAttributes, SystemAttributeCode.AssetUsedBy);
                // A missing or null used-by id falls back to the stored value and compares equal,
                // so this is true only for a new, different, non-null id. For example, stored A
                // with requested B gives true, while stored A with no value gives false.
                isUsedBy = (asset.UsedById != (usedByAttributeId ?? asset.UsedById));

                var managedByAttributeId = GetIdValue(request, assetAttributes, SystemAttributeCode.AssetManagedBy);
                // This uses the same comparison as the used-by check, applied to managed-by.
                isManagedBy = (asset.ManagedById != (managedByAttributeId ?? asset.ManagedById));

                // Check for explicit null assignments
                actingPersonChanged = ExistNullValue(request, assetAttributes, SystemAttributeCode.AssetUsedBy) && asset.UsedById != null;
                // Clearing is detected separately because the comparisons above treat a null id as
                // unchanged. Each flag is true only when the request carries the attribute with a
                // null IdValue and the asset had a value; licenseChanged covers the managed-by
                // attribute.
                licenseChanged = ExistNullValue(request, assetAttributes, SystemAttributeCode.AssetManagedBy) && asset.ManagedById != null;

                // Map CI attributes to asset
                imageFileResourceId = asset.ImageFileResourceId;
                // The image resource id saved just before mapping is written back afterwards, so
                // mapping never changes it.
                MapAttributes(asset, request.AttributeValueList, assetAttributes!);

                // Update asset name and description
                asset.Name = assetName;
                // Name and description are assigned after mapping, so the cross-filled values
                // override anything mapping set.
                asset.Description = assetDescription;
                asset.ImageFileResourceId = imageFileResourceId;

                // Collect changes for history logging
                List<Domain.Entities.CMDB.Attributes.AttributeChange>? assetChanges = asset.Changes;

                // Persist asset updates
                await this._context.AssetRepository.EditAsync(asset);

                // Generate and persist asset history records
                List<AssetHistory> assetHistories = await this.historyService!.GetAssetHistory(asset, assetChanges!, assetAttributes!);
                // History is built from the change list captured before EditAsync. The rows are
                // only added to the context and are stored by the single commit below.
                if (assetHistories.Any())
                {
                    foreach (AssetHistory? aht in assetHistories)
                    {
                        await this._context.AssetHistoryRepository.AddAsync(aht);
                    }
                }
            }

            // Generate and persist Configuration Item history records
            List<ConfigurationItemHistory> ciHistories = await this.historyService!.GetCIHistory(ciToUpdate, ciToUpdate.Changes, ciAttributes);

            // CI history uses ciToUpdate.Changes and the CI definitions, so it reflects only the
            // values mapped in this call.
            if (ciHistories.Any())
            {
                foreach (ConfigurationItemHistory? cht in ciHistories)
                {
                    await this._context.ConfigurationItemHistoryRepository.AddAsync(cht);
                }
            }

            // Commit all changes to database
            if (await this._context.CommitAsync() != 0)
            {
                // Execute asset rules
                if (isUsedBy)
                {
                    // Rules run only when CommitAsync reports at least one changed row. asset is
                    // non-null here because the flags are set only in the asset branch.
                    await new RulesInvoker(Shared.EventType.AssignUsedByToAsset, asset!, this._context, this.iss).Invoke();
                }

                if (actingPersonChanged)
                {
                    // This fires the same EditedAssetData event as the licenseChanged check below,
                    // so it can fire twice when both used-by and managed-by are cleared in one
                    // request.
                    await new RulesInvoker(Shared.EventType.EditedAssetData, asset!, this._context, this.iss).Invoke();
                }

                if (isManagedBy)
                {
                    // This fires when a different, non-null managed-by id was assigned.
                    await new RulesInvoker(Shared.EventType.AssignManagedByToAsset, asset!, this._context, this.iss).Invoke();
                }

                if (licenseChanged)
                {
                    // This fires when managed-by was explicitly cleared on an asset that had a
                    // value.
                    await new RulesInvoker(Shared.EventType.EditedAssetData, asset!, this._context, this.iss).Invoke();
                }
            }

            // Handle auto-relation attributes
            await new AutoRelationAttributeHandler(this._context, this.iss!).HandleRangeAsync(relationAttributeValues, request.Id);

            // Update inventory license data integrity
            if (ciToUpdate.LicenseId is not null)
            {
                // LicenseId is the value just assigned from the request. Integrity is updated
                // through the synchronized asset when there is one, and otherwise through the CI.
                if (asset is not null)
                {
                    await new InventoryLicensesService(this._context, this.iss!).UpdateLicenseDataIntegrityBasedOnAsset(asset.Id);
                }
                else
                {
                    await new InventoryLicensesService(this._context, this.iss!).UpdateLicenseDataIntegrityBasedOnCI(ciToUpdate.Id);
                }
            }

            // On success, the result carries the CI id. Both validation failures return
            // UnprocessableEntity earlier instead.
            return new CommandResult(ciToUpdate.Id);
        }

        /// <summary>
        /// Maps attribute values from request to Configuration Item model.
        /// Updates existing attributes matching between request values and attribute definitions.
        /// </summary>
        /// <param name="ci">The Configuration Item to update with attribute values.</param>
        /// <param name="attributeValues">List of attribute values from the update request.</param>
        /// <param name="ciAttributes">Collection of available attribute definitions for CIs.</param>
        private void MapAttributes(ConfigurationItemToEdit ci, List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> attributeValues,
            List<Domain.Entities.CMDB.Attributes.AttributeDefinition> ciAttributes)
        {
            // Each request value is applied independently, in list order; values without a
            // matching definition are ignored.
            foreach (var attributeValue in attributeValues)
            {
                // Null entries in the definition list are skipped, and the first definition with a
                // matching id wins.
                var attribute = ciAttributes
                    .Where(x => x is not null && x.Id == attributeValue.AttributeId)
                    .FirstOrDefault();

                if (attribute is not null)
                {
                    ci.UpdateAttributeValue(attribute, attributeValue);
                }
            }
        }

        /// <summary>
        /// Maps attribute values from request to Asset model.
        /// Updates existing attributes using helper overload that takes an Asset document.
        /// </summary>
        /// <param name="document">The Asset document to update with attribute values.</param>
        /// <param name="attributeValues">List of attribute values from the update request.</param>
        /// <param name="ciAttributes">Collection of available attribute definitions for Assets.</param>
        private void MapAttributes(Asset document, List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> attributeValues,
            List<Domain.Entities.CMDB.Attributes.AttributeDefinition> ciAttributes)
        {
            foreach (var attributeValue in attributeValues)
            {
                // Unlike the CI overload, entries are not checked for null before their Id is
                // read.
                var attribute = ciAttributes
                    .Where(x => x.Id == attributeValue.AttributeId)
                    .FirstOrDefault();

                if (attribute is not null)
                {
                    document.UpdateAttributeValue(attribute, attributeValue);
                }
            }
        }

        /// <summary>
        /// Extracts the ID value (foreign key reference) from an attribute value in the request for a given system attribute code.
        /// Used to compare newly assigned vs. existing references (e.g., acting person changes).
        /// </summary>
        /// <param name="request">The update command containing attribute values.</param>
        /// <param name="assetAttributes">List of available attribute definitions.</param>
        /// <param name="attributeCode">The system attribute code to look up.</param>
        /// <returns>The ID value of the attribute value; null if not found.</returns>
        private Guid? GetIdValue(UpdateConfigurationItemCommand request, List<Domain.Entities.CMDB.Attributes.AttributeDefinition> assetAttributes,
            Guid attributeCode)
        {
            // The definition for the code must exist in the list. The result is null both when the
            // request omits the attribute and when its IdValue is null, which is why
            // ExistNullValue is used to detect clearing.
            return request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetAttributes.FirstOrDefault(y => y.SystemAttributeCode == attributeCode)!.Id)?.IdValue;
        }

        /// <summary>
        /// Retrieves the license ID from the license attribute value in the request.
        /// </summary>
        /// <param name="attributeValues">List of attribute values from the update request.</param>
        /// <returns>The license ID; null if license attribute is not found or has no ID value.</returns>
        private async Task<Guid?> GetAssetLicenseId(List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> attributeValues)
        {
            // The null-forgiving access requires the license system code to resolve to an id.
            var licenseAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetLicense);
            var attribute = attributeValues.FirstOrDefault(x => x.AttributeId == licenseAttributeId!.Value);
            // This is null when the request has no license value or the value carries no id; only
            // the first matching entry is read.
            return attribute?.IdValue;
        }

        /// <summary>
        /// Checks if an attribute value contains a null ID value (indicating explicit deletion/unassignment).
        /// Used to detect acting person removal from CI.
        /// </summary>
        /// <param name="request">The update command containing attribute values.</param>
        /// <param name="assetAttributes">List of available attribute definitions.</param>
        /// <param name="attributeCode">The system attribute code to check.</param>
        /// <returns>True if attribute exists and has null ID value; false otherwise.</returns>
        private bool ExistNullValue(UpdateConfigurationItemCommand request, List<Domain.Entities.CMDB.Attributes.AttributeDefinition> assetAttributes,
            Guid attributeCode)
        {
            // The definition for the code must exist in the list, or the null-forgiving access
            // throws.
            var attribute = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetAttributes.FirstOrDefault(y => y.SystemAttributeCode == attributeCode)!.Id);
            // This is true only when the attribute is present with a null IdValue; an absent
            // attribute gives false. For example, a used-by value with IdValue null gives true,
            // and one with an id gives false.
            return attribute is not null ? attribute.IdValue == null : false;
        }
    }
}

/*
 * Creates a configuration item from a create command and, for CI types whose AwailableForAssetCI
 * is 2, a linked asset as well. Handle first checks license limits. It then sets aside data type
 * 13 attributes and resolves the name and description from system-coded attributes, with fallbacks
 * to each other, to a license name or to a linked organization, person, document or user group. It
 * builds, validates and stages the entities, commits once, and fires rules only when the commit
 * reports changes. Afterwards it passes the set-aside attributes to the auto-relation handler and
 * updates license inventory.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using ConfigurationItemEntity = Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.CommandHandlers
{
using Asset = Pelbefen.Domain.Entities.AssetManagement.Assets.Asset;
    /// <summary>
    /// Plugs the configuration item repository into the generic create handler and replaces its
    /// Handle with the custom flow.
    /// </summary>
    public class CreateConfigurationItemCommandHandler :
        CreateCommandHandler<CreateConfigurationItemCommand, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>
    {
        readonly IStringLocalizer<SharedResource> localizer;
        AssetHistoryService historyService;
        public CreateConfigurationItemCommandHandler(DAOContext context, IMapper mapper, IStringLocalizer<SharedResource> localizer, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
            // Looked up from the service provider rather than injected; the null-forgiving
            // operator only silences the warning, so a missing registration leaves this field
            // null.
            historyService = (AssetHistoryService?)serviceProvider.GetService(typeof(AssetHistoryService))!;
            this.localizer = localizer;
        }

        /// <summary>
        /// The base create handler works against this repository.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetCRUDDAORepository()
        {
            return this._context.ConfigurationItemRepository;
        }

        /// <summary>
        /// Every failure path returns before CommitAsync, so a rejected request commits nothing.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateConfigurationItemCommand request, CancellationToken cancellationToken)
        {
            // A null CITypeId becomes Guid.Empty through GetValueOrDefault, and only the first
            // returned type is used.
            var result = await _context.AssetCITypesRepository.GetAsync(request.CITypeId.GetValueOrDefault());
            var ciType = result.Data.FirstOrDefault();

            // The CI limit is checked on every request, while the asset limit below is checked
            // only for types that also create an asset.
            if (await CheckCIsLicense() == false)
            {
                return new CommandResult(ResultStatus.Forbidden, localizer.GetString("License configuration item limit exceeded!")); // 403 Forbidden
            }

            if (ciType.AwailableForAssetCI == 2)
            {
                if (await CheckAssetsLicense() == false)
                {
                    return new CommandResult(ResultStatus.Forbidden, localizer.GetString("License asset limit exceeded!")); // 403 Forbidden
                }
            }

            // Paso 2.5 Temporalmente, remover los atributos relacionados con DateTime, ya que algo esta ocurriendo en esa conversion
            var dateTimeAttributes = request.AttributeValueList.Where(x => x.DataType == 13).ToList();

            // RemoveAll changes the request's own list, so the builders and validators below never
            // see these values; the copy in dateTimeAttributes is kept for the auto-relation step.
            if (dateTimeAttributes.Any())
            {
                request.AttributeValueList.RemoveAll(x => x.DataType == 13);
            }

            // Each system code is resolved to an attribute id, and the first request value
            // carrying that id supplies the field; later duplicates are ignored.
            Guid? ciNameAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);
            Guid? ciDescriptionAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDescription);
            Guid? ciDeploymentDateAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDeploymentDate);

            string? ciName = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciNameAttributeId)?.StringValue;
            string? ciDescription = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciDescriptionAttributeId)?.StringValue;
            DateTime? ciDeploymentDate = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciDeploymentDateAttributeId)?.DateTimeValue;

            Guid? assetNameAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetName);
            Guid? assetDescriptionAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetDescription);

            string? assetName = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetNameAttributeId)?.StringValue;
            string? assetDescription = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetDescriptionAttributeId)?.StringValue;

            // Each pair fills in from the other. For example, if only the asset name "PC-01" is
            // sent, ciName becomes "PC-01" first and assetName stays "PC-01". If only the CI name
            // is sent, the asset name copies it.
            ciName = ciName is not null ? ciName : assetName;
            ciDescription = ciDescription is not null ? ciDescription : assetDescription;
            assetName = assetName is not null ? assetName : ciName;
            assetDescription = assetDescription is not null ? assetDescription : ciDescription;
            // These four definitions are consulted only in the non-asset branch, to find a linked
            // entity that can name the CI.
            AttributeDefinition organizationAttribute = await _context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIOrganization);
            AttributeDefinition personAttribute = await _context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIPerson);
            AttributeDefinition documentAttribute = await _context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIDocument);
            AttributeDefinition userGroupAttribute = await _context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIUserGroup);

            // The license name is only a fallback: it is used where a name is still null or empty,
            // and it is an empty string when no license attribute was sent.
            var licenseName = await GetAssetLicenseName(request.AttributeValueList);
            if (string.IsNullOrEmpty(ciName) && !string.IsNullOrEmpty(licenseName))
            {
                ciName = licenseName;
            }

            if (string.IsNullOrEmpty(assetName) && !string.IsNullOrEmpty(licenseName))
            {
                assetName = licenseName;
            }

            Asset? asset = null;
            // The same AwailableForAssetCI value that triggered the asset license check decides
            // whether an asset is built here.
            if (ciType.AwailableForAssetCI == 2)
            {
                // The asset is built from the CI type id and the full remaining attribute list.
                var att = new AssetBuilder(_context);
                var assetBuilt = await att
                    .AddAssetType(request.CITypeId.GetValueOrDefault())
                    .AddAttributes(request.AttributeValueList)
                    .BuildAsync();

                asset = assetBuilt;

                // When an asset name mask is configured, the name the builder produced is kept and
                // copied to the CI. Otherwise the resolved asset name overwrites it.
                string licenseMaskValue = await _context.Configuration.GetValueByKey(ConfigurationKey.AssetNameValueMask, string.Empty);
                if (!string.IsNullOrEmpty(licenseMaskValue))
                {
                    ciName = asset.Name;
                }
                else
                {
                    asset.Name = assetName;
                }

                // The description is overwritten unconditionally, so it can become null when
                // neither description attribute was sent.
                asset.Description = assetDescription;

                // A non-empty string from Validate is the error message; an empty or null one
                // means the asset passed.
                var assetValidation = await new AttributeService(_context, MHModule.CMDB, BusinessObjectType.Asset)
                   .Validate(asset, request.AttributeValueList);

                if (!string.IsNullOrEmpty(assetValidation))
                {
                    return new CommandResult(ResultStatus.BadRequest, assetValidation);
                }

                // The asset is staged here, and the single CommitAsync further down saves it
                // together with the CI.
                var repository = new AssetRepositoryService(_context, asset);
                await repository.AddAsync();
            }
            else
            {
                // Only the first present attribute is used, checked in the order organization,
                // person, document, user group. Each branch names the CI after the linked record
                // only when no name was resolved earlier.
                if (request.AttributeValueList.FirstOrDefault(x => x.AttributeId == organizationAttribute.Id) is not null)
                {
                    if (string.IsNullOrEmpty(ciName))
                    {
                        var organization = await _context.OrganizationsRepository.GetAsync((Guid)request.AttributeValueList.FirstOrDefault(x => x.AttributeId == organizationAttribute.Id).IdValue);
                        ciName = organization.Data.FirstOrDefault()?.Name;
                    }
                    else
                    {
                        ciName = ciName;
                    }
                }
                else if (request.AttributeValueList.FirstOrDefault(x => x.AttributeId == personAttribute.Id) is not null)
                {
                    if (string.IsNullOrEmpty(ciName))
                    {
                        var person = await _context.PersonDAORepository.GetAsync((Guid)request.AttributeValueList.FirstOrDefault(x => x.AttributeId == personAttribute.Id).IdValue);
                        ciName = person.Data.FirstOrDefault()?.FullName;
                    }
                    else
                    {
                        ciName = ciName;
                    }
                }
                else if (request.AttributeValueList.FirstOrDefault(x => x.AttributeId == documentAttribute.Id) is not null)
                {
                    var document = await _context.DocumentRepository.GetAsync((Guid)request.AttributeValueList.FirstOrDefault(x => x.AttributeId == documentAttribute.Id).IdValue);
                    var documentFirst = document.Data.FirstOrDefault();
                    // A document supplies its Name, or its Number when Name is null; an empty
                    // resolved ciName also falls through to the document.
                    ciName = !string.IsNullOrEmpty(ciName) ? ciName : (documentFirst.Name ?? documentFirst.Number);
                }
                else if (request.AttributeValueList.FirstOrDefault(x => x.AttributeId == userGroupAttribute.Id) is not null)
                {
                    if (string.IsNullOrEmpty(ciName))
                    {
                        var userGroup = await _context.UserGroupRepository.GetAsync((Guid)request.AttributeValueList.FirstOrDefault(x => x.AttributeId == userGroupAttribute.Id).IdValue);
                        ciName = userGroup.Data.FirstOrDefault()?.DisplayName;
                    }
                    else
                    {
                        ciName = ciName;
                    }
                }
            }

            // The CI gets the asset's id when one was built and null otherwise.
            var builder = new ConfigurationItemBuilder(_context);
            var ci = await builder
                .AddCiType(request.CITypeId.GetValueOrDefault())
                .AddAsset(asset?.Id)
                .AddAttributes(request.AttributeValueList)
                .BuildAsync();

            ConfigurationItemEntity ciEntity = ci;

            // These resolved values replace whatever the builder derived from the attributes.
            ciEntity.Name = ciName;
            ciEntity.Description = ciDescription;
            ciEntity.DeploymentDate = ciDeploymentDate;

            // The CI is validated against the same list the asset used, with data type 13 values
            // already removed.
            var ciValidation = await new AttributeService(_context, MHModule.CMDB, BusinessObjectType.ConfigurationItem)
                    .Validate(ciEntity, request.AttributeValueList);

            if (!string.IsNullOrEmpty(ciValidation))
            {
                return new CommandResult(ResultStatus.BadRequest, ciValidation);
            }

            // The CI is staged alongside any asset and both are saved by the commit below.
            var crepository = new ConfigurationItemRepositoryService(_context, ciEntity);
            await crepository.AddAsync();

            // Rules for a new configuration item run only when the commit reports a non-zero
            // result; the subject passed is a new entity carrying only the Id.
            if ((await _context.CommitAsync()) != 0)
            {
                RulesInvoker rulesInvoker = new(
                        triggeringEvent: EventType.AddedNewConfigurationItem,
                        serviceProvider: this.serviceProvider,
                       subject: new ConfigurationItemEntity() { Id = ciEntity.Id },
                        context: _context
                    );

                await rulesInvoker.Invoke();
            }

            // Con esto indicamos que los acceso a ciertos atributos que puedan contener informacion relacionada con otros elementos del sistema 
            // deben cambiar la relacion actual de parent por child!!! Es critico para la funcionalidad, no remover!!!

            await new AutoRelationAttributeHandler(this._context, serviceProvider).HandleRangeAsync(dateTimeAttributes, ciEntity.Id);

            // LicenseId comes from the built CI. With an asset, inventory runs for that asset and
            // the license counts are then rebuilt from the asset; without one, they are rebuilt
            // from the CI id.
            if (ciEntity.LicenseId is not null)
            {
                if (asset is not null)
                {
                    var inventoryLicenseService = new InventoryLicensesService(_context, serviceProvider);
                    await inventoryLicenseService.Inventory(asset);
                    // Se actualizan la cantidad de licencias
                    await inventoryLicenseService.UpdateLicenseDataIntegrityBasedOnAsset(asset!.Id);
                }
                else
                {
                    await new InventoryLicensesService(_context, serviceProvider).UpdateLicenseDataIntegrityBasedOnCI(ciEntity.Id);
                }
            }

            // On success the result carries the new CI's id.
            return new CommandResult(ciEntity.Id);
        }

        /// <summary>
        /// Finds the value of the system asset-license attribute and looks up the license name by
        /// its id. It returns an empty string when the attribute is absent or has no id value.
        /// </summary>
        private async Task<string> GetAssetLicenseName(List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> attributeValues)
        {
            var licenseAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetLicense);

            var licenseValue = attributeValues.FirstOrDefault(x => x.AttributeId == licenseAttributeId)?.IdValue;

            if (licenseValue is not null)
            {
                var licenseName = await _context.LicenseRepository.GetLicenseName(licenseValue.Value);
                return licenseName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Asks the license calculator whether one more configuration item fits within the licensed
        /// limit.
        /// </summary>
        private async Task<bool> CheckCIsLicense()
        {
            LicenseCalculator validate = new(_context);
            var result = await validate.CheckCIsLimitLicense(1);
            return result;
        }

        /// <summary>
        /// Same check as above, for one more asset.
        /// </summary>
        private async Task<bool> CheckAssetsLicense()
        {
            LicenseCalculator validate = new(_context);
            var result = await validate.CheckAssetsLimitLicense(1);
            return result;
        }
    }

}

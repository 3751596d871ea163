/*
 * Creates one or more assets from a submitted attribute list, after a licence-limit check and
 * attribute validation. AssetBuilder builds a single asset object, AttributeService validates it,
 * and serial numbers from the form are split on semicolons and rejected if any repeat regardless
 * of case. Names and descriptions are shared between the asset and its configuration item fields.
 * Then one pass runs per serial, re-keying the same asset object, saving it with its relations,
 * optionally adding a linked configuration item, committing and invoking rules. The licence
 * inventory step and the returned id use the asset as the final pass left it.
 */
using AutoMapper;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;

using Pelbefen.BusinessLogic.CMDB.Services;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.Common.Commands;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Asset.CommandHandlers
{
    /// <summary>
    /// Represents the command handler class for creating an asset entity.
    /// </summary>
    public class CreateAssetCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : CreateCommandHandler<CreateAssetCommand, Domain.Entities.AssetManagement.Assets.Asset>(context, mapper, serviceProvider)
    {
        /// <summary>
        /// Resolved from the same service provider given to the base class; used here only for the
        /// licence-limit message.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();

        /// <inheritdoc/>
        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.Asset> GetCRUDDAORepository() => _context.AssetRepository;

        /// <inheritdoc/>
        public override async Task<ICommandResult> Handle(CreateAssetCommand request, CancellationToken cancellationToken)
        {
            // Runs before anything is built, so an exceeded limit returns Forbidden without adding
            // anything to the context.
            if (!await CheckLicense())
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden, localizer.GetString("License asset limit exceeded!").Value);
            }
            // Creation
            var builder = new AssetBuilder(_context).AddAssetType(request.CITypeId.GetValueOrDefault()).AddAttributes(request.AttributeValueList);
            // The builder is kept beyond this call because the loop later asks it for asset auto
            // numbers.
            var asset = await builder.BuildAsync();

            // Validation is scoped to the CMDB module and the Asset business object type; a
            // non-empty returned string is the error text.
            var attributeService = new AttributeService(_context, MHModule.CMDB, BusinessObjectType.Asset);
            // Validation
            var result = await attributeService.Validate(asset, request.AttributeValueList);

            if (!String.IsNullOrEmpty(result))
            {
                // Nothing has been added or committed yet, so this rejection leaves no partial
                // data.
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, result);
            }

            // Looking for attribute with the system code -> SerialNo
            var serialNoAttrDefId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetSerialNo);
            // Null when the form carries no serial attribute; then the serial list below is empty
            // and SerialNo is never assigned in the loop.
            var serialNoAttribute = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == serialNoAttrDefId);

            // Check for duplicates
            var serialNumberList = serialNoAttribute?.StringValue?.Split(';').Select(x => x.Trim()).ToList() ?? [];
            // Compares total and distinct counts after upper-casing, e.g. "AB1; ab1;C2" trims to
            // three items but only two distinct, so it conflicts. Doubled or trailing semicolons
            // yield empty entries that also count as duplicates of each other.
            if (serialNumberList.Select(x => x.ToUpper()).Count() != serialNumberList.Select(x => x.ToUpper()).Distinct().Count())
            {
                var duplicates = serialNumberList.Select(x => x.ToUpper())
                                               .GroupBy(x => x)
                                               .Where(g => g.Count() > 1)
                                               .Select(g => g.Key)
                                               .ToList();

                // The message lists each repeated serial once, in upper case, e.g. "AB1".
                return new CommandResult(Utilities.ResultStatus.Conflict, string.Join(";", duplicates));
            }

            // --------------------- ADDITION COLLECTION FOR ASSET ---------------------
            // Collecting attributes for Configuration Item from form
            var ciNameAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIName);
            var ciDescriptionAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIDescription);

            // Collecting attribute for asset image
            var assetImageAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetImage);

            // Collecting all input value from form
            string ciNameFromFormAttribute = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciNameAttributeId)?.StringValue;
            // Both lookups give null when the attribute is absent, which the fallback below relies
            // on.
            string ciDescriptionFromFormAttribute = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == ciDescriptionAttributeId)?.StringValue;

            // Collecting attributes for Asset from form
            var assetNameAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetName);
            var assetDescriptionAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetDescription);

            // Collecting all input value from form
            string assetNameFromFormAttribute = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetNameAttributeId)?.StringValue;
            string assetDescriptionFromFormAttribute = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetDescriptionAttributeId)?.StringValue;

            // Performing logic checking
            ciNameFromFormAttribute = ciNameFromFormAttribute ?? assetNameFromFormAttribute;
            // Fallback only replaces null, not empty strings. Order matters: the CI fields first
            // borrow the asset values, then the asset fields borrow the now-filled CI values. With
            // only a CI name "X", the asset name becomes "X"; with only an asset name "Y", both
            // become "Y".
            ciDescriptionFromFormAttribute = ciDescriptionFromFormAttribute ?? assetDescriptionFromFormAttribute;
            assetNameFromFormAttribute = assetNameFromFormAttribute ?? ciNameFromFormAttribute;
            assetDescriptionFromFormAttribute = assetDescriptionFromFormAttribute ?? ciDescriptionFromFormAttribute;

            // Take FileResourceId
            var assetImageFileId = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == assetImageAttributeId)?.IdValue;

            // Getting license name for the asset
            var assetNaming = await GetAssetLicenseName(asset);

            // some logic for asset name
            if (String.IsNullOrEmpty(ciNameFromFormAttribute) && !String.IsNullOrEmpty(assetNaming))
            {
                // The licence name is used only when no name came from either form field;
                // GetAssetLicenseName returns an empty string when there is no licence inventory,
                // which skips this.
                ciNameFromFormAttribute = assetNaming;
            }

            if (String.IsNullOrEmpty(assetNameFromFormAttribute) && !String.IsNullOrEmpty(assetNaming))
            {
                assetNameFromFormAttribute = assetNaming;
            }

            // Asset name mask configured
            if (!string.IsNullOrEmpty(await _context.Configuration.GetValueByKey(ConfigurationKey.AssetNameValueMask)))
            {
                // With a name mask configured, the name the builder put on the asset is kept and
                // copied to the configuration item, so form and licence names are ignored for
                // both.
                ciNameFromFormAttribute = asset.Name;
            }
            else
            {
                // Without a mask, the form (or licence) name overwrites whatever the builder set.
                asset.Name = assetNameFromFormAttribute;
            }

            asset.Description = assetDescriptionFromFormAttribute;
            // Taken from the image attribute's IdValue and null when the form has no image
            // attribute.
            asset.ImageFileResourceId = assetImageFileId;
            // --------------------- ADDITION COLLECTION FOR ASSET ---------------------

            // Prepare Guid keys for each serial from list provided
            List<string> serialNumberList_ = serialNumberList;
            // Each serial gets its own new Guid, which becomes that asset's id. The keys are
            // freshly generated, so the dictionary holds one entry per serial.
            Dictionary<Guid, string> keyValuePairs = serialNumberList_.ToDictionary(x => Guid.NewGuid(), x => x);
            // Ensure that at least one entry is present
            if (!keyValuePairs.Any())
            {
                // With no serials, a single empty entry guarantees exactly one pass and so one
                // asset.
                keyValuePairs.Add(Guid.NewGuid(), string.Empty);
            }

            foreach (var (key, value) in keyValuePairs)
            {
                var assetId = key;
                var serialItem = value;

                // The same asset object is reused on every pass; only its id, serial and attribute
                // value ids are replaced.
                asset.Id = assetId;
                if (serialNoAttribute is not null)
                {
                    asset.SerialNo = serialItem;
                }

                foreach (var attributeValue in asset.AttributeValues)
                {
                    // New attribute value ids on each pass keep the rows of successive assets from
                    // sharing keys.
                    attributeValue.Id = Guid.NewGuid();
                }

                // Saving changes
                await new AssetRepositoryService(_context, asset).AddAsync();

                // Update CI Relations
                var assetRelationService = new AssetRelationService(_context);
                // Relations are refreshed for the current id using the attachments and guarantors
                // already on the asset object.
                if (asset.FileAttachments is not null)
                    await assetRelationService.UpdateFileAttachments(asset.Id, [.. asset.FileAttachments.Select(x => x.Id)]);
                if (asset.Guarantors is not null)
                    await assetRelationService.UpdateGuarantors(asset.Id, [.. asset.Guarantors.Select(x => x.Id)]);

                //  Getting CIType for check config item need, if not needed then do not create
                var assetConfigItemNeeded = await _context.AssetCITypesRepository.GetAsync(request.CITypeId.GetValueOrDefault());
                // A configuration item is created only when the asset's CI type has
                // AwailableForAssetCI equal to 2.
                if (assetConfigItemNeeded.Data.FirstOrDefault().AwailableForAssetCI == 2)
                {
                    // Links the configuration item to this pass's asset id and builds it from the
                    // same form attributes.
                    var ciBuilder = new ConfigurationItemBuilder(_context).AddCiType(request.CITypeId.GetValueOrDefault()).AddAsset(asset.Id).AddAttributes(request.AttributeValueList);

                    var ci = await ciBuilder.BuildAsync();

                    // Validation
                    var ciResult = await new AttributeService(_context, MHModule.CMDB, BusinessObjectType.ConfigurationItem).Validate(ci, request.AttributeValueList);

                    // Returning here keeps assets committed in earlier passes, while this pass's
                    // asset is never committed.
                    if (!String.IsNullOrEmpty(ciResult))
                        return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, ciResult);

                    ci.Name = ciNameFromFormAttribute;
                    ci.Description = ciDescriptionFromFormAttribute;
                    // The display value is copied from the asset rather than built separately.
                    ci.DisplayValue = asset.DisplayValue;

                    await new ConfigurationItemRepositoryService(_context, ci).AddAsync();

                    ci = null;
                }

                // Commit
                if (await _context.CommitAsync() != 0)
                {
                    asset.Id = assetId;
                    if (serialNoAttribute is not null)
                    {
                        // This writes into the request's attribute list, so later passes build
                        // their configuration item from this single serial instead of the original
                        // semicolon-separated list.
                        serialNoAttribute.StringValue = serialItem;
                    }

                    // Apply rules
                    await new RulesInvoker(EventType.RegisterNewAsset, asset, _context, serviceProvider).Invoke();
                }

                // AUTONUMER
                if (keyValuePairs.Count > 1)
                {
                    // Runs only when several serials were given, after every pass including the
                    // last.
                    await builder.GenerateAssetAutoNumber(asset);
                }

                assetRelationService = null;

                serialItem = null;
            }                

            // --- INVENTARISATION SECTION ---
            if (asset.LicenseInventoryId.HasValue)
            {
                // Runs once after the loop, so it sees the asset as the last pass left it.
                var inventoryService = new InventoryLicensesService(_context, serviceProvider);

                await inventoryService.Inventory(asset);
                // asset.Id here is the id from the final pass.
                await inventoryService.UpdateLicenseDataIntegrityBasedOnAsset(asset.Id);
            }

            // With several serials, only the last created asset's id is returned.
            return new CommandResult(asset.Id);
        }

        private async Task<string> GetAssetLicenseName(Domain.Entities.AssetManagement.Assets.Asset asset)
        {
            if (asset.LicenseInventoryId.HasValue)
            {
              // The licence name found through the asset's licence inventory id.
              return  await _context.LicenseInventoryRepository.GetLicenseName(asset.LicenseInventoryId.Value);
            }
            return string.Empty;
        }

        private async Task< bool> CheckLicense()
        {
            var calc = new LicenseCalculator(_context);
            // Asks whether there is room for one more asset, however many serials the request
            // contains.
            return await calc.CheckAssetsLimitLicense(1);

        }
    }
}

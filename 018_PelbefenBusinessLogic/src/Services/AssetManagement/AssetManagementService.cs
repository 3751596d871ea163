/*
 * Manages the lifecycle of assets (liquidation, archiving, removal, restore), assigning and
 * returning users and managers, and stamping signed-receipt marks onto the PDF protocols tied to
 * assets. Each state change edits the asset through the repositories on the shared DAOContext,
 * writes history entries where the asset entity itself is edited, and fires a RulesInvoker event
 * only when the edit actually changed rows or the commit saved something. Linked agents,
 * configuration items, license inventory and warehouse documents are updated after the asset
 * itself. Several options, such as passing users to child assets or warehouse returns, are
 * switched by configuration flags read from the context on every call.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.Warehouse;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Kernel.Colors;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.Services.AssetManagement
{
    public class AssetManagementService
    {

        /// <summary>
        /// Shared data context; every repository call and commit in this class goes through it, so
        /// all edits in one call share its unit of work.
        /// </summary>
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly AssetHistoryService historyService;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly ILogger<AssetManagementService> logger;
        /// <summary>
        /// Kept so that helper services (InventoryLicensesService, RulesInvoker,
        /// WarehouseInventoryHandler) can be built per call with the same provider.
        /// </summary>
        private readonly IServiceProvider serviceProvider;


        public AssetManagementService(
            DAOContext context,
            IServiceProvider serviceProvider)
        {
            this.context = context;
            // GetService returns null for an unregistered service, so these fields can be null;
            // some methods reach callingUserService through ?. and others do not.
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.historyService = serviceProvider.GetService<AssetHistoryService>();
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
            this.logger = serviceProvider.GetService<ILogger<AssetManagementService>>();
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Detaches the asset from both sides of the relation graph: first the relations where it
        /// is the parent, then those where it is the child, so that afterwards it has no relations
        /// left.
        /// </summary>
        public async Task RemoveAssetRelationsIfExists(Guid assetId)
        {
            var childsAssetIds = await context.AssetRelationRepository.GetRelatedAssetIdsAsChild(assetId);
            foreach (var childId in childsAssetIds)
            {
                // The relation is removed before the child's type is read, so the license recount
                // that follows no longer sees this link.
                await context.AssetRepository.RemoveAssetToAssetRelation(assetId, childId, callingUserService.IdentityId);
                var assetCITypeCodeToRemoveRelationChild = await context.AssetRepository.GetAssetTypeSystemCodeByAssetId(childId);
                // Only license-type assets need a recount, because their data integrity depends on
                // which assets they are related to.
                if (assetCITypeCodeToRemoveRelationChild == SystemAssetCITypeCode.License)
                {
                    await new InventoryLicensesService(context, serviceProvider).UpdateLicenseDataIntegrityBasedOnAsset(childId);
                }
            }
            var parentAssets = await context.AssetRelationRepository.GetRelatedAssetIdsAsParent(assetId);
            foreach (var parentId in parentAssets)
            {
                // Argument order is (parent, child); here the removed asset is the child, so the
                // parent id goes first.
                await context.AssetRepository.RemoveAssetToAssetRelation(parentId, assetId, callingUserService.IdentityId);
                var assetCITypeCodeToRemoveRelationParent = await context.AssetRepository.GetAssetTypeSystemCodeByAssetId(parentId);
                if (assetCITypeCodeToRemoveRelationParent == SystemAssetCITypeCode.License)
                {
                    await new InventoryLicensesService(context, serviceProvider).UpdateLicenseDataIntegrityBasedOnAsset(parentId);
                }
            }
        }

        /// <summary>
        /// Marks an asset as liquidated. The order is: guard, detach relations, clear users and
        /// stamp who and when, build history from the change set, commit, fire the rule, then
        /// update the linked agent, configuration item, warehouse and license records.
        /// </summary>
        public async Task LiquidateAsset(Guid id)
        {
            // Guard against liquidating twice; the exception stops the call before any edit is
            // made.
            if (await context.AssetRepository.IsAssetLiquidated(id))
            {
                throw new Exception("Asset has already been liquidated!");
            }

            await RemoveAssetRelationsIfExists(id);

            // The asset is loaded after the relations are removed, so the entity reflects the
            // state without them.
            var asset = ((await context.AssetRepository.GetAsync(id)).Data).FirstOrDefault();

            // Liquidation clears both the user and the manager, because a liquidated asset is no
            // longer assigned to anyone.
            asset.UsedById = null;
            asset.ManagedById = null;
            asset.LiquidatedById = callingUserService.UserId;
            asset.LiquidatedDate = DateTime.UtcNow;

            // The change set is read before EditAsync and handed to the history service, which
            // turns each attribute change into an AssetHistory entry.
            var attributeChanges = asset.Changes;

            await context.AssetRepository.EditAsync(asset);

            var attributeDefinitionResult = await context.AttributeDefinitionDAORepository.GetAllAsync(
                1,
                1,
                new DataQuery()
                );
            var attributesDefinitions = attributeDefinitionResult.Data;
            var assetHistories = await historyService.GetAssetHistory(asset, attributeChanges, attributesDefinitions);
            if (assetHistories.Any())
            {
                foreach (var item in assetHistories)
                {
                    await context.AssetHistoryRepository.AddAsync(item);
                }
            }


            // CommitAsync returns the number of saved changes; the rule fires only when something
            // was written. Unlike the other lifecycle methods, the full loaded asset is passed
            // here, not just an Asset carrying its Id.
            if (await context.CommitAsync() != 0)
            {
                await new RulesInvoker(EventType.LiquidatedAsset, asset, context, serviceProvider).Invoke();
            }

            // The agent and configuration item are marked after the commit, so their updates are
            // not part of the commit above.
            var agentId = await context.AssetRepository.GetAgentIdByAssetId(id);
            if (agentId.HasValue)
            {
                await context.AgentRepository.MarkAsLiquidated(agentId.Value, callingUserService.UserId);
            }
            var configurationItemId = await context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(id);
            if (configurationItemId.HasValue)
            {
                await context.ConfigurationItemRepository.MarkAsLiquidated(configurationItemId.Value, callingUserService.UserId);
            }
            // An asset that sits in a warehouse gets warehouse documents, with the calling user as
            // the person on the issue command.
            if (asset.WarehouseId != null)
            {

                var assetIds = new List<Guid> { asset.Id };
                var personDto = new AssignPersonToAssetCommand
                {
                    PersonId = callingUserService.UserId
                };
                await AddWarehouseDocuments(assetIds, personDto);
            }
            // A liquidated asset that holds a license inventory triggers a license recount so the
            // license's usage reflects the change.
            if (asset.LicenseInventoryId != null)
            {
                await new InventoryLicensesService(context, serviceProvider).UpdateLicenseDataIntegrityBasedOnAsset(id);
            }
        }

        /// <summary>
        /// Archives an asset in the same sequence as LiquidateAsset, but it sets the archiving
        /// fields, marks the agent and configuration item as archived, and creates no warehouse
        /// documents.
        /// </summary>
        public async Task ArchiveAsset(Guid id)
        {
            if (await context.AssetRepository.IsAssetArchived(id))
            {
                throw new Exception("Asset has already been archived!");
            }

            await RemoveAssetRelationsIfExists(id);

            var asset = ((await context.AssetRepository.GetAsync(id)).Data).FirstOrDefault();

            asset.UsedById = null;
            asset.ManagedById = null;
            asset.ArchivingById = callingUserService.UserId;
            asset.ArchivingDate = DateTime.UtcNow;

            var attributeChanges = asset.Changes;

            await context.AssetRepository.EditAsync(asset);

            var attributeDefinitionResult = await context.AttributeDefinitionDAORepository.GetAllAsync(
                1,
                1,
                new DataQuery()
                );
            var attributesDefinitions = attributeDefinitionResult.Data;
            var assetHistories = await historyService.GetAssetHistory(asset, attributeChanges, attributesDefinitions);
            if (assetHistories.Any())
            {
                foreach (var item in assetHistories)
                {
                    await context.AssetHistoryRepository.AddAsync(item);
                }
            }
            if (await context.CommitAsync() != 0)
            {
                // The rule receives only an Asset carrying the Id, not the loaded entity.
                await new RulesInvoker(EventType.ArchivedAsset, new Asset { Id = id }, context, serviceProvider).Invoke();
            }

            var agentId = await context.AssetRepository.GetAgentIdByAssetId(id);
            if (agentId.HasValue)
            {
                await context.AgentRepository.MarkAsArchived(agentId.Value, callingUserService.UserId);
            }
            var configurationItemId = await context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(id);
            if (configurationItemId.HasValue)
            {
                await context.ConfigurationItemRepository.MarkAsArchived(configurationItemId.Value, callingUserService.UserId);
            }
            if (asset.LicenseInventoryId != null)
            {
                await new InventoryLicensesService(context, serviceProvider).UpdateLicenseDataIntegrityBasedOnAsset(id);
            }
        }

        /// <summary>
        /// Soft-removes an asset. Unlike liquidation and archiving, the agent and configuration
        /// item are handled first, then relations are detached, and the asset row is removed last;
        /// the asset entity is not loaded and no history is written here.
        /// </summary>
        public async Task RemoveAsset(Guid id)
        {
            // The repeat-removal guard uses the query-filter-ignoring variant of the check.
            if (await context.AssetRepository.IsAssetRemovedWithIgnoreQueryFilters(id))
            {
                throw new Exception("Asset has already been removed!");
            }

            var agentId = await context.AssetRepository.GetAgentIdByAssetId(id);
            if (agentId.HasValue)
            {
                // The agent is marked with the caller's IdentityId, while the configuration item
                // removal below receives UserId.
                await context.AgentRepository.MarkAsRemoved(agentId.Value, callingUserService.IdentityId);
            }
            var configurationItemId = await context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(id);
            if (configurationItemId.HasValue)
            {
                await context.ConfigurationItemRepository.RemoveAsync(configurationItemId.Value, callingUserService.UserId);
            }
            await RemoveAssetRelationsIfExists(id);

            // RemoveAsync reports the affected row count; the RemovedAsset rule fires only when it
            // is above zero.
            if (await context.AssetRepository.RemoveAsync(id, callingUserService.UserId, callingUserService.IdentityId) > 0)
            {
                await new RulesInvoker(EventType.RemovedAsset, new Asset { Id = id }, context, serviceProvider).Invoke();
            }
        }

        /// <summary>
        /// Reverses archiving or liquidation by clearing both pairs of fields, whichever one was
        /// set. It does not restore the UsedBy and ManagedBy values or the relations that were
        /// removed when the asset was archived or liquidated.
        /// </summary>
        public async Task RestoreAsset(Guid id)
        {
            // Only assets that are currently archived or liquidated can be restored; any other
            // asset throws.
            if (!await context.AssetRepository.IsAssetArchivedOrLiquidated(id))
            {
                throw new Exception("Asset is not liquidated or archived!");
            }

            var asset = ((await context.AssetRepository.GetAsync(id)).Data).FirstOrDefault();

            asset.ArchivingById = null;
            asset.ArchivingDate = null;
            asset.LiquidatedById = null;
            asset.LiquidatedDate = null;

            var attributeChanges = asset.Changes;

            await context.AssetRepository.EditAsync(asset);

            var attributeDefinitionResult = await context.AttributeDefinitionDAORepository.GetAllAsync(
                1,
                1,
                new DataQuery()
                );
            var attributesDefinitions = attributeDefinitionResult.Data;
            var assetHistories = await historyService.GetAssetHistory(asset, attributeChanges, attributesDefinitions);
            if (assetHistories.Any())
            {
                foreach (var item in assetHistories)
                {
                    await context.AssetHistoryRepository.AddAsync(item);
                }
            }
            if (await context.CommitAsync() != 0)
            {
                await new RulesInvoker(EventType.RestoredAsset, new Asset { Id = id }, context, serviceProvider).Invoke();
            }

            var agentId = await context.AssetRepository.GetAgentIdByAssetId(id);
            if (agentId.HasValue)
            {
                // The agent and configuration item are restored after the commit, mirroring how
                // LiquidateAsset and ArchiveAsset marked them.
                await context.AgentRepository.Restore(agentId.Value);
            }
            var configurationItemId = await context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(id);
            if (configurationItemId.HasValue)
            {
                await context.ConfigurationItemRepository.Restore(configurationItemId.Value);
            }
            if (asset.LicenseInventoryId != null)
            {
                await new InventoryLicensesService(context, serviceProvider).UpdateLicenseDataIntegrityBasedOnAsset(id);
            }
        }

        /// <summary>
        /// Assigns a person as user, manager or both, depending on the command's Type, then
        /// recounts the license if the asset carries one.
        /// </summary>
        public async Task AssignPersonToAsset(AssignPersonToAssetCommand c)
        {
            // The id is captured before any edit because the child-inheritance path overwrites
            // c.Id with child ids.
            var requestedAssetId = c.Id;
            var isAssetLicenseAssigned = await context.AssetRepository.IsLicenseInventoryAssigned(requestedAssetId);
            // Rejects the call when the asset has a license inventory and is assigned, yet has no
            // UsedBy person. For example, a license asset with only a manager set cannot be given
            // to a new person through this method.
            if (isAssetLicenseAssigned &&
                await context.AssetRepository.IsAssetAssigned(requestedAssetId) &&
                !await context.AssetRepository.IsUsedByAssigned(requestedAssetId))
            {
                throw new Exception(localizer["License has already been assigned!"]);
            }
            if (c.Type == AssestAssigneePersonType.UsedBy)
            {
                await HandleEditUsedBy(c);
            }
            else if (c.Type == AssestAssigneePersonType.ManagedBy)
            {
                await EditManagedBy(c.Id, c.PersonId);
            }
            else
            {
                await HandleEditUsedBy(c);
                // Uses the captured id rather than c.Id, because HandleEditUsedBy may have left
                // the id of the last child in c.Id.
                await EditManagedBy(requestedAssetId, c.PersonId);
            }
            // isAssetLicenseAssigned was read before the edits, so the recount follows the state
            // as it was on entry.
            if (isAssetLicenseAssigned)
                await new InventoryLicensesService(context, serviceProvider).UpdateLicenseDataIntegrityBasedOnAsset(requestedAssetId);
        }

        /// <summary>
        /// Returns an asset, optionally with its children and into a warehouse, then recounts the
        /// license if one is assigned. The id is captured first because HandleReturnAsset may
        /// overwrite request.Id.
        /// </summary>
        public async Task ReturnAsset(ReturnAssetCommand request)
        {
            var requestedAssetId = request.Id;

            await HandleReturnAsset(request);

            if (await context.AssetRepository.IsLicenseInventoryAssigned(requestedAssetId))
                await new InventoryLicensesService(context, serviceProvider).UpdateLicenseDataIntegrityBasedOnAsset(requestedAssetId);
        }

        /// <summary>
        /// Updates the organizational structure; a null id clears it. The rule fires only when the
        /// repository reports a changed row, so setting the same value again triggers nothing.
        /// </summary>
        public async Task EditOrganizationalStructure(Guid assetId, Guid? organizationalStructureId)
        {
            if (await context.AssetRepository.EditOrganizationalStructure(assetId, organizationalStructureId, callingUserService?.IdentityId) != 0)
            {
                await new RulesInvoker(EventType.AssignedOrganizationalStructureToAsset, new Asset { Id = assetId }, context, serviceProvider).Invoke();
            }
        }

        /// <summary>
        /// Same pattern as EditOrganizationalStructure, for the location structure.
        /// </summary>
        public async Task EditLocationStructure(Guid assetId, Guid? locationStructureId)
        {
            if (await context.AssetRepository.EditLocationStructure(assetId, locationStructureId, callingUserService?.IdentityId) != 0)
            {
                await new RulesInvoker(EventType.UpdatedAssetLocationStructure, new Asset { Id = assetId }, context, serviceProvider).Invoke();
            }
        }

        /// <summary>
        /// Draws a red rectangular stamp with three centered lines (confirmation text, user name,
        /// timestamp) onto every page of the PDF and returns the new bytes. Each page gets its own
        /// small random tilt.
        /// </summary>
        private byte[] AddSignatureStamp(byte[] inputPdfBytes,
                                         string confirmationOfReceiptText,
                                         string userName,
                                         DateTime dateTime,
                                         float? positionX,
                                         float? positionY)
        {
            // The input is read from one stream and written to another; reading and writing the
            // same document lets iText add content to the existing pages.
            using (MemoryStream inputPdfStream = new MemoryStream(inputPdfBytes))
            using (MemoryStream outputPdfStream = new MemoryStream())
            {
                using (PdfReader reader = new PdfReader(inputPdfStream))
                using (PdfWriter writer = new PdfWriter(outputPdfStream))
                using (PdfDocument pdfDoc = new PdfDocument(reader, writer))
                {
                    // The bold font is loaded from the Fonts folder under the application
                    // directory with Identity-H encoding and forced embedding, so non-Latin
                    // characters in names render in any viewer. A missing file makes this call
                    // throw.
                    PdfFont bold = PdfFontFactory.CreateFont(System.IO.Path.Combine(AppContext.BaseDirectory, "Fonts", "DejaVuSans-Bold.ttf"),
                                                             "Identity-H", PdfFontFactory.EmbeddingStrategy.FORCE_EMBEDDED);

                    float rectWidth = 200;
                    float rectHeight = 60;
                    float lineHeight = 16;
                    float textHeight = 12;
                    float gap = 5;

                    // The rectangle widens to fit the padded user name. For example, if " name "
                    // measures 240 units at size 12, rectWidth becomes 240; otherwise it stays at
                    // 200. The confirmation text and date are not measured.
                    float genereatedTextWidth = bold.GetWidth(" " + userName + " ", textHeight);
                    if (genereatedTextWidth > rectWidth)
                    {
                        rectWidth = genereatedTextWidth;
                    }

                    int pagesCount = pdfDoc.GetNumberOfPages();
                    var rnd = new Random();
                    for (int p = 1; p <= pagesCount; p++)
                    {
                        PdfPage pdfPage = pdfDoc.GetPage(p);
                        // The default placement is 55 units from the right edge and 100 units up
                        // from the bottom. On a 595-unit-wide page with a 200-unit stamp, x = 595
                        // - 200 - 55 = 340.
                        float x = pdfPage.GetPageSize().GetWidth() - rectWidth - 55;
                        float y = 100;

                        // Positions from the protocol definition, when given, replace the default
                        // corner for every page.
                        float xPos = positionX ?? x;
                        float yPos = positionY ?? y;
                        // Next(-13, 14) yields whole degrees from -13 to 13, converted to radians
                        // for the rotation matrix.
                        var randomAngle = (float)(rnd.Next(-13, 14) * Math.PI / 180);

                        PdfCanvas canvas = new PdfCanvas(pdfPage);
                        // Saving the graphics state keeps the rotation from leaking into later
                        // content on the page.
                        canvas.SaveState();

                        // The rotation is applied around the stamp's center: the translation moves
                        // the origin to (xPos + w/2, yPos + h/2). As a result, xPos and yPos are
                        // the lower-left corner of the stamp before rotation.
                        canvas.ConcatMatrix(
                            (float)Math.Cos(randomAngle),
                            (float)Math.Sin(randomAngle),
                            -(float)Math.Sin(randomAngle),
                            (float)Math.Cos(randomAngle),
                            xPos + (rectWidth / 2),
                            yPos + (rectHeight / 2)
                        );

                        // With the origin at the center, the rectangle spans -w/2..w/2 and -30..30
                        // for the 60-unit height.
                        float rectX = -rectWidth / 2;
                        float rectY = -rectHeight / 2;

                        canvas.SetLineWidth(1.5f);
                        canvas.SetStrokeColor(ColorConstants.RED);
                        canvas.Rectangle(rectX, rectY, rectWidth, rectHeight);
                        canvas.Stroke();

                        // Tekst do wnętrza figury
                        Canvas textCanvas = new Canvas(canvas, new Rectangle(rectX, rectY, rectWidth, rectHeight));
                        textCanvas.SetFont(bold)
                                  .SetFontSize(textHeight)
                                  .SetFontColor(ColorConstants.RED);

                        // The three lines sit at y offsets of 30 - 16 - 5 = 9, 30 - 32 - 5 = -7
                        // and 30 - 48 - 5 = -23 from the center, each 16 units apart and centered
                        // on x = 0.
                        textCanvas.ShowTextAligned(new Paragraph(confirmationOfReceiptText),
                                                    (float)0, (float)(rectHeight / 2 - lineHeight - gap), TextAlignment.CENTER);
                        textCanvas.ShowTextAligned(new Paragraph($"{userName}"),
                                                    (float)0, (float)(rectHeight / 2 - (2 * lineHeight) - gap), TextAlignment.CENTER);
                        // The date is formatted as year.month.day hour:minute in 24-hour form.
                        textCanvas.ShowTextAligned(new Paragraph($"{dateTime.ToString("yyyy.MM.dd HH:mm")}"),
                                                    (float)0, (float)(rectHeight / 2 - (3 * lineHeight) - gap), TextAlignment.CENTER);
                        textCanvas.Close();

                        canvas.RestoreState();
                    }
                    // The document must be closed before ToArray, because the closing step writes
                    // the rest of the PDF into the output stream.
                    pdfDoc.Close();
                    return outputPdfStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Records that the person received the asset. This requires a user to be assigned and no
        /// earlier receipt confirmation; the asset is reloaded afterwards so the rule sees the
        /// updated record.
        /// </summary>
        public async Task ConfirmReceiptAsset(Guid id, Guid PersonId)
        {
            if (!await context.AssetRepository.IsUsedByAssigned(id))
            {
                throw new Exception("The asset is not used and cannot be received!");
            }
            if (await context.AssetRepository.IsAssetConfirmedReceipt(id))
            {
                throw new Exception("Asset has already been confirmed receipt!");
            }
            await context.AssetRepository.EditConfirmReceiptAsset(id, PersonId, callingUserService?.IdentityId);

            var assetOrDefault = ((await context.AssetRepository.GetAsync(id)).Data).FirstOrDefault();
            await new RulesInvoker(EventType.AssetReceiptConfirmation, assetOrDefault, context, serviceProvider).Invoke();
        }

        /// <summary>
        /// The counterpart for returns: the asset must have no user, and the return must not have
        /// been confirmed already.
        /// </summary>
        public async Task ConfirmReturnAsset(Guid id, Guid PersonId)
        {
            if (await context.AssetRepository.IsUsedByAssigned(id))
            {
                throw new Exception("The asset is in use and cannot be confirmed for return!");
            }
            if (await context.AssetRepository.IsAssetConfirmedReturn(id))
            {
                throw new Exception("Asset has already been confirmed return!");
            }

            await context.AssetRepository.EditConfirmReturnAsset(id, PersonId, callingUserService?.IdentityId);
            var assetOrDefault = ((await context.AssetRepository.GetAsync(id)).Data).FirstOrDefault();
            await new RulesInvoker(EventType.AssetReturnConfirmation, assetOrDefault, context, serviceProvider).Invoke();
        }

        /// <summary>
        /// Stamps each distinct protocol PDF found for the given assets, saves the file, and marks
        /// the protocol relations as confirmed by the person. A single commit at the end saves all
        /// of it.
        /// </summary>
        public async Task AddSignatureStampsToProtocolsRelatedWithAssets(List<Guid> assetIds,
                                                                         Guid personId,
                                                                         List<int> protocolTypes,
                                                                         string confirmationText)
        {
            var protocolFileIdsList = await GetListProtocolsIdsRelatedByAssets(assetIds, protocolTypes);
            var fileResourceService = new FileResourceService(context, logger);
            foreach (var protocolFileId in protocolFileIdsList)
            {
                // The same local timestamp is printed on the stamp and stored on the relations, so
                // both record the same moment.
                var nowDateTime = DateTime.UtcNow.ToLocalTime();
                var userFullName = await context.PersonDAORepository.GetPersonFullName(personId);
                var file = await fileResourceService.GetFileResource(protocolFileId);

                float? signatureStampPositionX = null;
                float? signatureStampPositionY = null;
                var protocolDefEF = await context.ProtocolRepository.GetProtocolDefinitionByFileIdAsync(protocolFileId);
                // When no protocol definition is found for the file, both positions stay null and
                // AddSignatureStamp uses its default corner.
                if (protocolDefEF is not null)
                {
                    var protocolParams = new ProtocolParameters(protocolDefEF.ProtocolParameters);
                    signatureStampPositionX = protocolParams.SignatureStampPositionX;
                    signatureStampPositionY = protocolParams.SignatureStampPositionY;
                }
                var stampedFileBytes = AddSignatureStamp(file.Content,
                                                         confirmationText,
                                                         userFullName,
                                                         nowDateTime,
                                                         signatureStampPositionX,
                                                         signatureStampPositionY);
                file.Content = stampedFileBytes;

                await fileResourceService.EditFileResource(file);
                // Confirmation is recorded per protocol file, so every asset relation in that
                // protocol is marked, not only the assets that were passed in.
                await SetConfirmedProtocolToRelations(personId, protocolFileId, nowDateTime);
            }
            await context.CommitAsync();
        }

        /// <summary>
        /// Returns the asset alone or together with its children, depending on the inheritance
        /// flag, then creates warehouse documents for every returned id when a target warehouse is
        /// given.
        /// </summary>
        private async Task HandleReturnAsset(ReturnAssetCommand request)
        {
            List<Guid> assetIds = new List<Guid> { request.Id };
            if (await context.Configuration.GetBoolValue(ConfigurationKey.AssetInheritingUsedByPersonToChildAssetsEnabled))
            {
                assetIds = await ReturnAssetWithChilds(request);
            }
            else
            {
                await ReturnAssetWithoutChilds(request);
            }

            if (request.WarehouseId != null)
            {
                await AddWarehouseDocuments(assetIds, request);
            }
        }

        /// <summary>
        /// Returns the parent first, then each child from GetRelatedChildAssetIds, with no deeper
        /// recursion here. If a child fails validation, the parent and earlier children have
        /// already been edited.
        /// </summary>
        private async Task<List<Guid>> ReturnAssetWithChilds(ReturnAssetCommand request)
        {
            var resultIds = new List<Guid>();

            await ReturnAssetWithoutChilds(request);
            resultIds.Add(request.Id);

            var childsIds = await context.AssetRepository.GetRelatedChildAssetIds(request.Id);
            foreach (var childId in childsIds)
            {
                // request.Id is overwritten so the same command carries the warehouse and
                // structure values to each child; after the loop it holds the last child's id.
                request.Id = childId;
                await ReturnAssetWithoutChilds(request);
                resultIds.Add(request.Id);
            }

            return resultIds;
        }


        private async Task ReturnAssetWithoutChilds(ReturnAssetCommand request)
        {
            // Both warehouse checks run before any edit to this asset: it must not already be in a
            // warehouse and must have a product set. The localized message embeds the asset name.
            if (request.WarehouseId != null && (await context.AssetRepository.IsWarehouseAssigned(request.Id)))
            {
                var details = await context.AssetRepository.GetAssetName(request.Id);
                throw new Exception(string.Format(localizer["Asset [{0}] cannot be return to warehouse as it is already in warehouse!"], details));
            }
            if (request.WarehouseId != null && (!await context.AssetRepository.IsProductAssigned(request.Id)))
            {
                var details = await context.AssetRepository.GetAssetName(request.Id);
                throw new Exception(string.Format(localizer["Asset [{0}] cannot be return to  warehouse because no product has been specified for it!"], details));
            }
            // With these flags on, the structures are set from the command, which may be null and
            // then clears them; each call fires its own rule if it changes a row.
            if (await context.Configuration.GetBoolValue(ConfigurationKey.AssetsReturnToOrgStructureEnabled))
            {
                await EditOrganizationalStructure(request.Id, request.OrganizationalStructureId);
            }
            if (await context.Configuration.GetBoolValue(ConfigurationKey.AssetsReturnToLocStructureEnabled))
            {
                await EditLocationStructure(request.Id, request.LocationStructureId);
            }

            // Setting UsedBy to null is what returns the asset. The two rules fire in this order,
            // and only when a row changed.
            if (await context.AssetRepository.EditUsedBy(request.Id, null, callingUserService?.IdentityId) != 0)
            {
                await new RulesInvoker(EventType.ReturnedAsset, new Asset { Id = request.Id }, context, serviceProvider).Invoke();
                await new RulesInvoker(EventType.RemovedUsedByFromAsset, new Asset { Id = request.Id }, context, serviceProvider).Invoke();
            }
        }

        private async Task SetConfirmedProtocolToRelations(Guid personId,
                                                           Guid protocolFileId,
                                                           DateTime nowDateTime)
        {
            await context.ProtocolRepository.SetConfirmedProtocolToRelations(personId, protocolFileId, nowDateTime);
        }

        /// <summary>
        /// Collects the files of the last generated protocol for each asset, keeping only protocols
        /// whose type is in protocolTypes and skipping duplicates. For example, two assets listed
        /// on one protocol file produce a single entry.
        /// </summary>
        private async Task<List<Guid>> GetListProtocolsIdsRelatedByAssets(List<Guid> assetIds,
                                                                          List<int> protocolTypes)
        {
            var protocolFileIdsList = new List<Guid>();
            foreach (var assetId in assetIds)
            {
                // The type and the file id come from separate queries; an asset with no protocol
                // yields no type and is skipped.
                var protocolType = await context.ProtocolRepository.GetLastGeneratedAssetProtocolTypeAsync(assetId);
                if (protocolType.HasValue && protocolTypes.Contains((int)protocolType.Value))
                {
                    var protocolFileId = await context.ProtocolRepository.GetLastAddedAssetProtocolFileResourceId(assetId);
                    if (protocolFileId.HasValue && !protocolFileIdsList.Contains(protocolFileId.Value))
                    {
                        protocolFileIdsList.Add(protocolFileId.Value);
                    }
                }
            }
            return protocolFileIdsList;
        }

        /// <summary>
        /// Widens the given asset list with every asset from the same receipt-type protocols that
        /// the person has not yet confirmed, then maps the ids to names. Note that the caller's
        /// assetIds list is appended to in place.
        /// </summary>
        public async Task<Dictionary<Guid, string>> GetListAssetsRelatedByProtocolsToConfirmReceipt(List<Guid> assetIds,
                                                                                                    Guid PersonId)
        {
            var protocolFileIdsList = await GetListProtocolsIdsRelatedByAssets(assetIds,
                                                                                new List<int>() { (int)ProtocolType.ReceiveAssets,
                                                                                                 (int)ProtocolType.ChangeAssets,
                                                                                                 (int)ProtocolType.PermanentEquipmentReceiptAndReturn });
            foreach (var protocolFileId in protocolFileIdsList)
            {
                var notConfirmedAssetsListInProtocol = await context.ProtocolRepository.GetAllAssetIdsFromProtocolFileNotConfirmedReceiptAsync(protocolFileId, PersonId);
                foreach (var assetIdFromProtocol in notConfirmedAssetsListInProtocol)
                {
                    // Null ids and ids already in the list are skipped, so each asset appears once
                    // and the original ids keep their order at the front.
                    if (assetIdFromProtocol.HasValue && !assetIds.Contains(assetIdFromProtocol.Value))
                    {
                        assetIds.Add(assetIdFromProtocol.Value);
                    }
                }
            }
            var result = new Dictionary<Guid, string>();
            // The assets are loaded in a single query; ids with no loaded asset are left out of
            // the result dictionary.
            var assets = (await context.AssetRepository.GetAsync(assetIds)).Data;
            foreach (var assetId in assetIds)
            {
                var asset = assets.FirstOrDefault(x => x.Id == assetId);
                if (asset is not null)
                {
                    result.Add(assetId, asset.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// Works like GetListProtocolsIdsRelatedByAssets with the return-type list fixed to
        /// RemoveAssets and PermanentEquipmentReceiptAndReturn; the latter also counts as a receipt
        /// type above.
        /// </summary>
        private async Task<List<Guid>> GetListReturnProtocolsIdsRelatedByAssets(List<Guid> assetIds)
        {
            var protocolFileIdsList = new List<Guid>();
            foreach (var assetId in assetIds)
            {
                var protocolType = await context.ProtocolRepository.GetLastGeneratedAssetProtocolTypeAsync(assetId);
                if (protocolType.HasValue)
                {
                    if (protocolType == ProtocolType.RemoveAssets || protocolType == ProtocolType.PermanentEquipmentReceiptAndReturn)
                    {
                        var protocolFileId = await context.ProtocolRepository.GetLastAddedAssetProtocolFileResourceId(assetId);
                        if (protocolFileId.HasValue && !protocolFileIdsList.Contains(protocolFileId.Value))
                        {
                            protocolFileIdsList.Add(protocolFileId.Value);
                        }
                    }
                }
            }
            return protocolFileIdsList;
        }

        /// <summary>
        /// Return-side counterpart of GetListAssetsRelatedByProtocolsToConfirmReceipt; it also
        /// appends to the caller's list in place.
        /// </summary>
        public async Task<Dictionary<Guid, string>> GetListAssetsRelatedByProtocolsToConfirmReturn(List<Guid> assetIds,
                                                                                                   Guid PersonId)
        {
            var protocolFileIdsList = await GetListReturnProtocolsIdsRelatedByAssets(assetIds);
            foreach (var protocolFileId in protocolFileIdsList)
            {
                var notConfirmedAssetsListInProtocol = await context.ProtocolRepository.GetAllAssetIdsFromProtocolFileNotConfirmedReturnAsync(protocolFileId, PersonId);
                foreach (var assetIdFromProtocol in notConfirmedAssetsListInProtocol)
                {
                    if (assetIdFromProtocol.HasValue && !assetIds.Contains(assetIdFromProtocol.Value))
                    {
                        assetIds.Add(assetIdFromProtocol.Value);
                    }
                }
            }
            var result = new Dictionary<Guid, string>();
            var assets = (await context.AssetRepository.GetAsync(assetIds)).Data;
            foreach (var assetId in assetIds)
            {
                var asset = assets.FirstOrDefault(x => x.Id == assetId);
                if (asset is not null)
                {
                    result.Add(assetId, asset.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// Assigns the user to the asset, or to the asset and its children, then issues warehouse
        /// documents only for the affected assets that were still assigned to a warehouse.
        /// </summary>
        private async Task HandleEditUsedBy(AssignPersonToAssetCommand request)
        {
            List<Guid> assetIds = new List<Guid> { request.Id };
            if (await context.Configuration.GetBoolValue(ConfigurationKey.AssetInheritingUsedByPersonToChildAssetsEnabled))
            {
                assetIds = await EditUsedByWithInheritedToChilds(request);
            }
            else
            {
                await EditUsedBy(request);
            }

            List<Guid> warehouseAssetIds = new List<Guid>();
            foreach (Guid id in assetIds)
            {
                // The warehouse check runs after the user edits, one query per affected asset.
                if (await context.AssetRepository.IsWarehouseAssigned(id)) { warehouseAssetIds.Add(id); }
            }

            if (warehouseAssetIds.Count > 0) { await AddWarehouseDocuments(warehouseAssetIds, request); }
        }

        /// <summary>
        /// With each flag on, the asset takes the organizational structure, location structure,
        /// location and cost center from the command before the user is set. The user rule fires
        /// only when the UsedBy edit changed a row.
        /// </summary>
        private async Task EditUsedBy(AssignPersonToAssetCommand request)
        {
            var asset = new Asset { Id = request.Id };

            if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonOrgStructureWhenAssigningAssetEnabled))
            {
                await EditOrganizationalStructure(request.Id, request.OrganizationalStructureId);
            }
            if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonLocStructureWhenAssigningAssetEnabled))
            {
                await EditLocationStructure(request.Id, request.LocationStructureId);
            }
            if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled))
            {
                await context.AssetRepository.EditLocation(request.Id, request.Location, callingUserService?.IdentityId);
            }
            if (await context.Configuration.GetBoolValue(ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled))
            {
                await context.AssetRepository.EditCostCenter(request.Id, request.CostCenter, callingUserService?.IdentityId);
            }
            if (await context.AssetRepository.EditUsedBy(request.Id, request.PersonId, callingUserService?.IdentityId) != 0)
            {
                await new RulesInvoker(EventType.AssignUsedByToAsset, asset, context, serviceProvider).Invoke();
            }
        }

        /// <summary>
        /// Sets the manager and fires the AssignManagedByToAsset rule only when the repository
        /// reports a change.
        /// </summary>
        private async Task EditManagedBy(Guid assetId, Guid personId)
        {
            if (await context.AssetRepository.EditManagedBy(assetId, personId, callingUserService?.IdentityId) != 0)
            {
                var rule = new RulesInvoker(EventType.AssignManagedByToAsset, new Asset { Id = assetId }, context, serviceProvider);

                await rule.Invoke();
            }
        }

        /// <summary>
        /// Same pattern as ReturnAssetWithChilds: the parent first, then each direct child, with
        /// request.Id overwritten along the way.
        /// </summary>
        private async Task<List<Guid>> EditUsedByWithInheritedToChilds(AssignPersonToAssetCommand request)
        {
            var resultIds = new List<Guid>();

            await EditUsedBy(request);
            resultIds.Add(request.Id);

            var childsIds = await context.AssetRepository.GetRelatedChildAssetIds(request.Id);
            foreach (var childId in childsIds)
            {
                request.Id = childId;
                await EditUsedBy(request);
                resultIds.Add(request.Id);
            }

            return resultIds;
        }

        /// <summary>
        /// Builds an issue command for the given assets and person and lets
        /// WarehouseInventoryHandler create the documents.
        /// </summary>
        private async Task AddWarehouseDocuments(List<Guid> assetIds, AssignPersonToAssetCommand request)
        {
            var issueWarehouseGoodsDTO = new IssueWarehouseGoodsCommand()
            {
                AssetIds = assetIds,
                PersonId = request.PersonId
            };
            var warehouseInventoryHandler = new WarehouseInventoryHandler(context, callingUserService, serviceProvider);
            await warehouseInventoryHandler.AddDocuments(issueWarehouseGoodsDTO);
        }

        /// <summary>
        /// The return overload passes the whole return command on, and creates no documents when no
        /// target warehouse is set.
        /// </summary>
        private async Task AddWarehouseDocuments(List<Guid> assetIds, ReturnAssetCommand request)
        {
            var warehouseInventoryHandler = new WarehouseInventoryHandler(context, callingUserService, serviceProvider);
            if (request.WarehouseId != null)
            {
                await warehouseInventoryHandler.AddDocuments(assetIds, request);
            }
        }
    }
}

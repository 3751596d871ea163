/*
 * Produces a report protocol for warehouse documents on top of the shared ProtocolBuilder.
 * BuidAsync prepares the report, loads the document and the calling user, and registers both as
 * report data. SaveAsync renders the report into a stored file, links that file to every requested
 * document id and commits once. GetReportToDesigner reruns the build against a sample document so
 * the template can be edited with data.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common.Protocols;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Warehouse.Protocol;

namespace Pelbefen.BusinessLogic.Services.Warehouse
{
    public class WarehouseDocumentProtocolBuilder : ProtocolBuilder
    {
        /// <summary>
        /// Ids supplied by the caller. GetReportToDesigner overwrites them with a sample id.
        /// </summary>
        private List<Guid> warehouseDocumentIds;

        //data
        private List<WarehouseDocumentProtocolDto> warehouseDocuments;

        // logged
        private List<Web.DTO.CMDB.Protocol.BasePersonProtocolDto> logged;

        public WarehouseDocumentProtocolBuilder(
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            ILogger<WarehouseDocumentProtocolBuilder> logger,
            Guid protcolDefinitionId,
            LanguageCode lang,
            List<Guid> warehouseDocumentIds)
            : base(context, callingUserService, serviceProvider, logger, protcolDefinitionId, lang)
        {
            this.warehouseDocumentIds = warehouseDocumentIds;
        }

        /// <summary>
        /// Order matters: the report must be initialised before data is registered, and
        /// RegisterData reads the lists that GetData fills.
        /// </summary>
        public override async Task BuidAsync()
        {
            await InitializeReport();
            await GetData();
            RegisterData(warehouseDocuments, "Document", 4);
            RegisterData(logged, "Logged", 2);
        }

        public override async Task<Guid> SaveAsync()
        {
            // Without a configured mask, the file name mask is date placeholders plus the
            // definition name. For example, name "Issue" gives "%YYYY%_%MM%_%DD%_Issue".
            var mask = string.IsNullOrEmpty(ProtocolDefinition.Mask) ? "%YYYY%_%MM%_%DD%_" + ProtocolDefinition.Name : ProtocolDefinition.Mask;
            var fileData = PrepareReport(ProtocolDefinition.Name);

            var file = await AddFile(fileData, mask);

            // Each document id gets its own ProtocolRelation, and all of them point to the same
            // file. The single commit below saves them together.
            foreach (var warehouseDocumentId in warehouseDocumentIds)
            {
                await AssignProtocol(file.Id, ProtocolDefinition.Id, warehouseDocumentId);
            }

            await context.CommitAsync();

            return file.Id;
        }

        public override async Task<FastReport.Report> GetReportToDesigner()
        {
            var templateId = (await context.WarehouseDocumentRepository.GetFirstId());
            // Uses the first stored warehouse document as sample data, or no ids when the
            // repository returns null.
            this.warehouseDocumentIds = templateId == null ? [] : [(Guid)templateId];
            await BuidAsync();
            return GetReport();
        }

        protected override async Task AssignProtocol(Guid fileId, Guid definitionId, Guid relatedObjectId)
        {
            var protocol =  new ProtocolRelation
            {
                FileId = fileId,
                ProtocolDefinitionId = definitionId,
                CreatedDate = DateTime.UtcNow,
                LanguageCode = lang,
                Parameters = JsonConvert.SerializeObject(new
                {
                    warehouseDocumentIds = warehouseDocuments?.Select(x => x.Id),
                    autoNumber = protocolDetails?.FirstOrDefault()?.AutoNumber,
                    number = protocolDetails?.FirstOrDefault()?.Number,
                    assigneResidents = logged?.Select(x => x.Id)
                })
            };

            await context.ProtocolRepository.AddAsync(protocol);
        }

        public override async Task GetData()
        {
            // Only the first id is loaded, so the report holds one document even when SaveAsync
            // links the file to several ids.
            var warehouseDocument = await context.WarehouseDocumentRepository.GetWarehouseDocumentProtocol(warehouseDocumentIds.FirstOrDefault());
            warehouseDocuments = [warehouseDocument];
            var personId = callingUserService.UserId;
            var loggedUser = (await context.PersonDAORepository.GetBasePersonProtocolList([personId])).FirstOrDefault();

            logged = [loggedUser];
        }

        public List<WarehouseDocumentProtocolDto> GetWarehouseDocuments()
        {
            // Before GetData has run, this returns an empty list instead of null.
            return warehouseDocuments != null ? warehouseDocuments : [];
        }
    }
}

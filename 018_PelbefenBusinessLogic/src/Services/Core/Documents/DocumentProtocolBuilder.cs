/*
 * Produces a FastReport protocol for a set of documents and links the saved file to each of them.
 * BuidAsync initializes the report, loads protocol rows for documentIds into documents and passes
 * them to RegisterData. SaveAsync then stores the prepared report as a file and adds a protocol
 * relation and a document relation for each id. Both kinds of relation are committed in one
 * CommitAsync. SaveAsync depends on documents, which only GetData fills, for each relation's
 * parameters.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common.Protocols;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.BusinessLogic.Services.Core.Documents
{
	public class DocumentProtocolBuilder : ProtocolBuilder
    {
        private List<Guid> documentIds;
        private List<DocumentProtocolDto> documents;
        public DocumentProtocolBuilder(DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, ILogger<DocumentProtocolBuilder> logger, Guid protcolDefinitionId, LanguageCode lang, List<Guid> documentIds)
            : base(context, callingUserService, serviceProvider, logger, protcolDefinitionId, lang)
        {
            this.documentIds = documentIds;
        }

        public override async Task BuidAsync()
        {
            await InitializeReport();
            await GetData();
            RegisterData(documents, "Document", 4);
        }

        public override async Task<Guid> SaveAsync()
        {
            // With no Mask, the file name pattern defaults to placeholder tokens followed by the
            // definition name.
            var filename = string.IsNullOrEmpty(ProtocolDefinition.Mask) ? $"%YYYY%_%MM%_%DD%_{ProtocolDefinition.Name}" : ProtocolDefinition.Mask;
            var report = PrepareReport(ProtocolDefinition.Name);

            var attachment = await AddFile(report, filename);

            // Every id gets its own protocol relation and document relation, all pointing at the
            // one file, so duplicate ids produce duplicate relations. Nothing is persisted until
            // CommitAsync below.
            foreach (var item in documentIds)
            {
                await AssignProtocol(attachment.Id, ProtocolDefinition.Id, item);
            }

            foreach (var id in documentIds)
            {
                await AddDocumentAttachment(id, attachment.Id);
            }

            await context.CommitAsync();

            return attachment.Id;
        }
        public override async Task<FastReport.Report> GetReportToDesigner()
        {
            var id = await context.DocumentRepository.GetFirstId();
            // Replaces the constructor's documentIds with only the first document, or with none
            // when the repository has no document, so the designer builds with at most one row.
            documentIds = id == null ? new List<Guid>() : new List<Guid> { id.Value };
            await BuidAsync();

            return GetReport();
        }

        private async Task AddDocumentAttachment(Guid documentId, Guid fileId)
        {
            var relation = new DocumentRelation()
            {
                Id = Guid.NewGuid(),
                DocumentId = documentId,
                FileAttachmentId = fileId,
                DralaDexId = context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await context.DocumentRelationRepository.AddAsync(relation);
        }

        protected override async Task AssignProtocol(Guid fileId, Guid definitionId, Guid relatedObjectId)
        {
            // Parameters are identical for every document: all loaded document ids plus the number
            // fields of the first protocolDetails entry. Before GetData has run, PersonIds
            // serializes as null.
            var protocolRelation = new ProtocolRelation()
            {
                FileId = fileId,
                ProtocolDefinitionId = definitionId,
                CreatedDate = DateTime.UtcNow,
                Parameters = JsonConvert.SerializeObject(new
                {
                    PersonIds = documents?.Select(c => c.Id),
                    AutoNumber = protocolDetails?.FirstOrDefault()?.AutoNumber,
                    Number = protocolDetails?.FirstOrDefault()?.Number
                }),
                LanguageCode = lang
            };

            await context.ProtocolRepository.AddAsync(protocolRelation);
        }

        public override async Task GetData()
        {
            documents = await context.DocumentRepository.GetForProtocolAsync(documentIds);
        }

        public List<DocumentProtocolDto> GetDocuments()
        {
            // Returns an empty list instead of null before GetData has loaded anything.
            return documents ?? new List<DocumentProtocolDto>();
        }

    }
}

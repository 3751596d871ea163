/*
 * Builds a page of documents for an inline grid and attaches per-row styles to it. The rows are
 * narrowed by an optional view's document type filter and by the current user's document access
 * level. Handle first rewrites the request's custom filters, then runs the grid query with that
 * same request. Last, it evaluates all document UI item templates against the ids of the rows that
 * came back.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Document.Queries;

namespace Pelbefen.BusinessLogic.Core.Document.QueryHandlers
{
    public class GetDocumentGridInlineListQueryHandler : GetListQueryHandler<GetDocumentGridInlineListQuery, Domain.Entities.Core.Documents.Document>, IRequestHandler<GetDocumentGridInlineListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalService;

        public GetDocumentGridInlineListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalService)
                : base(context, mapper) { this.conditionalService = conditionalService; }

        protected override IReadDAORepository<Domain.Entities.Core.Documents.Document> GetReadDAORepository() => _context.DocumentRepository;

        public override async Task<ICommandResult> Handle(GetDocumentGridInlineListQuery request, CancellationToken cancellationToken)
        {
            // This must run before the grid query, because it writes CustomFilters onto the same
            // request object that GetAllForGridAsync receives.
            await ApplyCustomFilters(request);

            var documentDataAccessLevel = await conditionalService.GetDocumentDataAccessLevel();
            var result = await _context.DocumentRepository.GetAllForGridAsync(request, request.DocumentTypeId, documentDataAccessLevel);

            var data = new CommandResult(result);

            // --- Style Loading Logic ---
            var rulesResult = await _context.UIItemTemplates.GetAllByBusinessObject(BusinessObjectType.Document, null, new DataQuery());
            var allRules = rulesResult.Data;
            // Styles are looked up only for the ids of rows on the returned page.
            var gridColumns = result.Data.Select(x => x.Id);

            var stylesDictionary = await _context.DocumentRepository.GetItemStyles(allRules, gridColumns);

            // Atribuir ao Result
            data.Styles = stylesDictionary;

            return data;
        }

        private async Task ApplyCustomFilters(GetDocumentGridInlineListQuery request)
        {
            if (request.ViewDefinitionId is not null)
            {
                // A null or non-string value fails the pattern, and an empty string fails the next
                // check; either way the filters stay as they were. A value such as X replaces any
                // existing CustomFilters with the single entry [DocumentTypeDataFilter, X].
                if ((await _context.UIViewDataFilter.GetValueByViewDefinitionId((Guid)request.ViewDefinitionId)) is string documentTypeFilterValue)
                    if (!string.IsNullOrEmpty(documentTypeFilterValue))
                        request.CustomFilters = ["[DocumentTypeDataFilter, " + documentTypeFilterValue + "]"];
            }
        }
    }
}

/*
 * Fetches a single document history entry through the generic get handler; this class only names
 * the history repository to read from.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Core.DocumentHistory.Queries;

namespace Pelbefen.BusinessLogic.Core.DocumentHistory.QueryHandlers;

public class GetDocumentHistoryQueryHandler : GetQueryHandler<GetDocumentHistoryQuery, Pelbefen.Domain.Entities.Core.Documents.DocumentHistory>
{
    public GetDocumentHistoryQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Repository the inherited lookup reads the history entry from.
    /// </summary>
    protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentHistory> GetReadDAORepository()
    {
        return _context.DocumentHistoryRepository;
    }
}

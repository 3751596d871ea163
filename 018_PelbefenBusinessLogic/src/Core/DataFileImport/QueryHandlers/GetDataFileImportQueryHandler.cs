/*
 * Fetches a single data file import record through the generic get handler, which only needs to be
 * told which repository holds the entity.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.DataFileImport.Queries;

namespace Pelbefen.BusinessLogic.Core.DataFileImport.QueryHandlers;

public class GetDataFileImportQueryHandler : GetQueryHandler<GetDataFileImportQuery, Domain.Entities.DataFileImport.DataFileImport>
{
    public GetDataFileImportQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Repository the inherited single-item query reads from.
    /// </summary>
    protected override IReadDAORepository< Domain.Entities.DataFileImport.DataFileImport> GetReadDAORepository()
    {
        return _context.DataFileImportRepository;
    }
}

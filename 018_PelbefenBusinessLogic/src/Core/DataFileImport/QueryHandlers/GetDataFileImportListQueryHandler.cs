/*
 * Lists data file imports. When both a module and business objects are given, it filters through a
 * dedicated repository query; otherwise it falls back to the generic list handler.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.DataFileImport;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DataFileImport.Queries;

namespace Pelbefen.BusinessLogic.Core.DataFileImport.QueryHandlers;

public class GetDataFileImportListQueryHandler : GetListQueryHandler<GetDataFileImportListQuery, Pelbefen.Domain.Entities.DataFileImport.DataFileImport>, IRequestHandler<GetDataFileImportListQuery, ICommandResult>
{
    public GetDataFileImportListQueryHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Serves only the base path, because the filtered branch calls the repository directly.
    /// </summary>
    protected override IReadDAORepository<Pelbefen.Domain.Entities.DataFileImport.DataFileImport> GetReadDAORepository()
    {
        return _context.DataFileImportRepository;
    }

    public async override Task<ICommandResult> Handle(GetDataFileImportListQuery request, CancellationToken cancellationToken)
    {
        // Both filters are needed: a module with an empty business object list, or a list without
        // a module, takes the base path. For example, a module with two business objects uses
        // GetAllAsync, while the same module with none does not.
        if (request.Module.HasValue && request.BusinessObjects.Count > 0)
        {
            var resultStatusConnector = await _context.DataFileImportRepository.GetAllAsync(request.Module.Value, request.BusinessObjects, request);
            return new CommandResult(resultStatusConnector); 
        }
        else
        {
            return await base.Handle(request, cancellationToken);
        }
    }
}

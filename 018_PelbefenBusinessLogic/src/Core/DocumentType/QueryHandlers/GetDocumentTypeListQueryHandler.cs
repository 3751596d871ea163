/*
 * Lists document types in one of two ways. If the query carries a system code, it returns the
 * types for that code. Otherwise it returns all types, filtered by the access levels that
 * UserConditionalGroupService reports.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentType.Queries;

namespace Pelbefen.BusinessLogic.Core.DocumentType.QueryHandlers;

/// <summary>
/// Handler for the <see cref="GetDocumentTypeListQuery"/>
/// </summary>
public class GetDocumentTypeListQueryHandler : GetListQueryHandler<GetDocumentTypeListQuery, Pelbefen.Domain.Entities.Core.Documents.DocumentType>, IRequestHandler<GetDocumentTypeListQuery, ICommandResult>
{
    /// <summary>
    /// Injected service, used only on the unfiltered-list path to fetch access levels.
    /// </summary>
    private readonly UserConditionalGroupService conditionalGroupService;
    public GetDocumentTypeListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
    {
        this.conditionalGroupService = conditionalGroupService;
    }

    /// <summary>
    /// Read repository for the inherited query logic; Handle below also calls it directly on both
    /// paths.
    /// </summary>
    protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentType> GetReadDAORepository()
    {
        return _context.DocumentTypeRepository;
    }

    public async override Task<ICommandResult> Handle(GetDocumentTypeListQuery request, CancellationToken cancellationToken)
    {
        // A supplied system code takes priority and returns early, so the access-level lookup is
        // skipped on that path.
        if (request.SystemCode.HasValue)
        {
            return new CommandResult(await _context.DocumentTypeRepository.GetBySystemCodeAsync(request, request.SystemCode.Value));
        }

        // The access list goes to GetAllAsync together with the request; the repository decides
        // how it restricts the results.
        List<DocumentTypeDataAccessLevel> documentTypeAccess = await conditionalGroupService.GetDocumentTypeDataAccessLevel();
        return new CommandResult(await _context.DocumentTypeRepository.GetAllAsync(request, documentTypeAccess));
    }
}

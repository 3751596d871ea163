/*
 * Lists document form definitions by handing the whole query straight to a dedicated repository
 * method and wrapping whatever it returns in a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;

namespace Pelbefen.BusinessLogic.Core.DocumentFormDefinition.QueryHandlers;

public class GetDocumentFormDefinitionListQueryHandler : GetListQueryHandler<GetDocumentFormDefinitionListQuery, Pelbefen.Domain.Entities.Core.Documents.DocumentFormDefinition>
{
    public GetDocumentFormDefinitionListQueryHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Names the repository for the inherited list logic, which the overridden Handle does not
    /// call.
    /// </summary>
    protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentFormDefinition> GetReadDAORepository()
    {
        return _context.DocumentFormDefinitionRepository;
    }
    public override async Task<ICommandResult> Handle(GetDocumentFormDefinitionListQuery request, CancellationToken cancellationToken)
    {
        // The request object is passed as is, so the repository handles any filtering or paging it
        // carries.
        var data = await _context.DocumentFormDefinitionRepository.GetAllDocumentFormDefinition(request);
        return new CommandResult(data);
    }
}

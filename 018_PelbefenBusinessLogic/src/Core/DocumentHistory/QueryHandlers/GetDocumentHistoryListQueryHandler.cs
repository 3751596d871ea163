/*
 * Lists the change history of documents. Each history entry is mapped to its DTO, and the
 * attribute label is added, translated into the current user's language.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentHistory;
using Pelbefen.Web.DTO.Core.DocumentHistory.Queries;

namespace Pelbefen.BusinessLogic.Core.DocumentHistory.QueryHandlers;

public class GetDocumentHistoryListQueryHandler : GetListQueryHandler<GetDocumentHistoryListQuery, Pelbefen.Domain.Entities.Core.Documents.DocumentHistory>, IRequestHandler<GetDocumentHistoryListQuery, ICommandResult>
{
    private readonly ICallingUserService callingUserService;
    public GetDocumentHistoryListQueryHandler(DAOContext context, ICallingUserService callingUserService, AutoMapper.IMapper mapper) : base(context, mapper)
    {
        this.callingUserService = callingUserService;
    }

    protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.Documents.DocumentHistory> GetReadDAORepository()
    {
        return _context.DocumentHistoryRepository;
    }
    public override async Task<ICommandResult> Handle(GetDocumentHistoryListQuery request, CancellationToken cancellationToken)
    {
        // The repository query receives the full request, and Convert then transforms every
        // returned entity.
        var result = await _context.DocumentHistoryRepository.GetAllAsync(request);

        var mappedResult = result.Convert(x =>
        {
            var dto = mapper.Map<DocumentHistoryDto>(x);
            // The label text is looked up for _context.UserLanguage, and a null label leaves the
            // translated label null because of the ?. operator. Both x.AttributeDefinition and the
            // DTO's AttributeDefinition must be set, since neither is null-checked.
            dto.AttributeDefinition.LabelTranslated = x.AttributeDefinition.Label?.GetText(_context.UserLanguage);
            return dto;
        });

        return new CommandResult(mappedResult);
    }
}

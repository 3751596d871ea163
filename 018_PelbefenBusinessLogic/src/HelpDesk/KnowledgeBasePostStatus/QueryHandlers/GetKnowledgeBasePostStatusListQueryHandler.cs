/*
 * Lists knowledge base post statuses with their names translated into the caller's language.
 * Handle adds an include for the Name translation entries to the incoming query and reads through
 * the status repository. It then maps each entity to a DTO with AutoMapper before filling
 * NameTranslated.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostStatus.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostStatus.QueryHandlers
{
  public class GetKnowledgeBasePostStatusListQueryHandler : GetListQueryHandler<GetKnowledgeBasePostStatusListQuery, Domain.Entities.HelpDesk.KnowledgeBasePostStatus>, IRequestHandler<GetKnowledgeBasePostStatusListQuery, ICommandResult>
  {

    protected override IReadDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostStatus> GetReadDAORepository()
    {
      return _context.KnowledgeBasePostStatusRepository;
    }

    public GetKnowledgeBasePostStatusListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    public override async Task<ICommandResult> Handle(GetKnowledgeBasePostStatusListQuery request, CancellationToken cancellationToken)
    {
      // The include loads the translation entries that GetText later reads from, and it mutates
      // the incoming request object.
      request.AddWith($"{nameof(Domain.Entities.HelpDesk.KnowledgeBasePostStatus.Name)}.Entries");
      var dataResult = await this.GetReadDAORepository().GetAllAsync(request);
      return new CommandResult(dataResult.Convert<KnowledgeBasePostStatusDto>(x =>
      {
        var dto = mapper.Map<KnowledgeBasePostStatusDto>(x);
        // A status without a Name leaves NameTranslated null.
        dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
        return dto;
      }));

    }
  }
}

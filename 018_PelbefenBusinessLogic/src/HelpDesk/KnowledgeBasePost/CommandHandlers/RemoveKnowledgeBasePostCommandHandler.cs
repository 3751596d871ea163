/*
 * Deletes a knowledge base post and echoes its id back. Handle is overridden and calls
 * RemoveKbPostAsync directly instead of going through the repository returned by
 * GetCRUDDAORepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.CommandHandlers
{
  public class RemoveKnowledgeBasePostCommandHandler : DeleteCommandHandler<RemoveKnowledgeBasePostCommand, Domain.Entities.HelpDesk.KnowledgeBasePost>
  {
    private readonly ICallingUserService _callingUserService;

    public RemoveKnowledgeBasePostCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService)
      : base(context, mapper)
    {
      _callingUserService = callingUserService;
    }


    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePost> GetCRUDDAORepository()
    {
      return this._context.KnowledgeBasePostRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveKnowledgeBasePostCommand request, CancellationToken cancellationToken)
    {
      // No commit is issued here, so persistence rests on RemoveKbPostAsync itself. The result
      // always carries the requested id, whether or not a post existed.
      await this._context.KnowledgeBasePostRepository.RemoveKbPostAsync(request.Id);
      return new CommandResult(request.Id);
    }
  }
}

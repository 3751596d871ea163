/*
 * Replaces the full tag set of a knowledge base post. Handle loads the post with its Tags, clears
 * them and commits so the old links are removed. It then adds one new link row per requested tag
 * id and commits again. An empty TagIds list leaves the post untagged.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.CommandHandlers
{
  public class UpdateKnowledgeBasePostTagsCommandHandler : UpdateCommandHandler<UpdateKnowledgeBasePostTagsCommand, Domain.Entities.HelpDesk.KnowledgeBasePost>
  {
    private readonly ICallingUserService callingUserService;

    public UpdateKnowledgeBasePostTagsCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper)
      : base(context, mapper)
    {
      this.callingUserService = callingUserService;
    }


    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePost> GetCRUDDAORepository()
    {
      return this._context.KnowledgeBasePostRepository;
    }


    public override async Task<ICommandResult> Handle(UpdateKnowledgeBasePostTagsCommand request, CancellationToken cancellationToken)
    {
      var result = await _context.KnowledgeBasePostRepository.GetAsync(request.Id, new DataQuery().AddWith(nameof(Domain.Entities.HelpDesk.KnowledgeBasePost.Tags)));
      var entity = result.Data!.FirstOrDefault();
      entity!.Tags!.Clear();
      await this.GetCRUDDAORepository().EditAsync(entity);
      await this._context.CommitAsync();
      // Each link gets a new Guid and the context's DralaDexId; repeated tag ids yield repeated
      // rows.
      var newTags = request.TagIds.ConvertAll<KnowledgeBasePostTag>(tagId =>
        new KnowledgeBasePostTag
        {
          Id = Guid.NewGuid(),
          DralaDexId = _context.DralaDexId,
          TagId = tagId,
          KnowledgeBasePostId = entity.Id
        });
      foreach (var tag in newTags)
      {
        await _context.KnowledgeBasePostTag.AddAsync(tag);
      }

      // A failure here comes after the clearing commit, so the post can be left with no tags.
      await this._context.CommitAsync();
      return new CommandResult(entity.Id);
    }
  }
}

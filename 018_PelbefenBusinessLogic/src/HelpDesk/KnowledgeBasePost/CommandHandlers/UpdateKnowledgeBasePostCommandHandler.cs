/*
 * Replaces a knowledge base post's editable content and its links to groups, tags and its
 * knowledge base location. Handle checks write access on the post and on the target knowledge base
 * and category. It then loads the post with its groups, tags and localized Title, Summary and Body
 * entries, copies the request fields onto it and clears its group and tag collections. The post
 * and its relation row are committed together, and new group links and tag links are inserted in
 * two further commits. Finally KnowledgeBasePostStatusService.UpdateAsync runs with the requested
 * status id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.CommandHandlers
{
  public class UpdateKnowledgeBasePostCommandHandler : UpdateCommandHandler<UpdateKnowledgeBasePostCommand, Domain.Entities.HelpDesk.KnowledgeBasePost>
  {
    private readonly DataPermissionService dataPermissionService;
    private readonly ICallingUserService callingUserService;
    private readonly TranslationService translationService;

    public UpdateKnowledgeBasePostCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, IServiceProvider serviceProvider, TranslationService translationService, DataPermissionService dataPermissionService)
      : base(context, mapper, serviceProvider)
    {
      this.dataPermissionService = dataPermissionService;
      this.callingUserService = callingUserService;
      this.translationService = translationService;
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePost> GetCRUDDAORepository()
    {
      return this._context.KnowledgeBasePostRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateKnowledgeBasePostCommand request, CancellationToken cancellationToken)
    {
      // Both checks must pass; failing either returns Forbidden before anything is loaded or
      // written.
      var hasAccess = await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.KnowledgeBasePost, request.Id, AccessLevel.Write);
      if (!hasAccess)
      {
        return new CommandResult(ResultStatus.Forbidden);
      }

      if (!await dataPermissionService.CanWriteKnowledgeBaseDestinationAsync(request.KnowledgeBaseId, request.KnowledgeBaseCategoryId))
      {
        return new CommandResult(ResultStatus.Forbidden);
      }

      // These includes load the collections and translation entries that the clears and
      // AssignFromDto calls below work on.
      var queryParams = new DataQuery();
      queryParams.AddWith(nameof(Domain.Entities.HelpDesk.KnowledgeBasePost.EligibleUserConditionalGroups));
      queryParams.AddWith(nameof(Domain.Entities.HelpDesk.KnowledgeBasePost.Tags));
      queryParams.AddWith("Title.Entries");
      queryParams.AddWith("Summary.Entries");
      queryParams.AddWith("Body.Entries");
      var result = await _context.KnowledgeBasePostRepository.GetAsync(request.Id, queryParams);

      var entity = result.Data!.FirstOrDefault();
      entity!.Title.AssignFromDto(request.Title);
      entity.Summary.AssignFromDto(request.Summary);
      entity.Body.AssignFromDto(request.Body);
      entity.PublishDate = request.PublishDate;
      entity.ExpirationDate = request.ExpirationDate;
      entity.LastAuthorId = this.callingUserService.UserId;

      entity.UpdatedDate = DateTime.Now;
      // StatusId must be present; the post stores the system code looked up for that id, not the
      // id itself.
      entity.Status = await this._context.KnowledgeBasePostStatusRepository.GetSystemCodeById(request.StatusId!.Value);
      // Clearing the loaded collections drops the old group and tag links at the next commit, so
      // the lists in the request fully replace them; an empty list leaves the post with none.
      entity.EligibleUserConditionalGroups!.Clear();
      entity.Tags!.Clear();
      entity.LastReviewDate = request.LastReviewDate;
      entity.NextReviewDate = request.NextReviewDate;
      
      await this.GetCRUDDAORepository().EditAsync(entity);

      // The post is expected to have a relation row, which is moved to the requested knowledge
      // base and category.
      var kbRelation = (await _context.KnowledgeBasePostRelationRepository.GetForKnowledgeBasePost(entity.Id)).Data.FirstOrDefault();
      kbRelation!.KnowledgeBaseId = request.KnowledgeBaseId;
      kbRelation.KnowledgeBaseCategoryId = request.KnowledgeBaseCategoryId;
      await _context.KnowledgeBasePostRelationRepository.EditAsync(kbRelation);
      await this._context.CommitAsync();

      // Each requested group id gets a new link row with a fresh Guid and the context's
      // DralaDexId; repeated ids in the request produce repeated rows.
      var newUserGroupIds = request.EligibleUserConditionalGroupIds
        .ConvertAll<KnowledgeBasePostUserConditionalGroup>(groupId =>
          new KnowledgeBasePostUserConditionalGroup
          {
            Id = Guid.NewGuid(),
            DralaDexId = _context.DralaDexId,
            UserConditionalGroupId = groupId,
            KnowledgeBasePostId = entity.Id
          });
      foreach (var groupId in newUserGroupIds)
      {
        await _context.KnowledgeBasePostUserConditionalGroupRepository.AddAsync(groupId);
      }
      await this._context.CommitAsync();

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

      await this._context.CommitAsync();
      // The status service receives the requested status id, not the system code stored on the
      // entity.
      var knowledgeBasePostService = new KnowledgeBasePostStatusService(entity.Id,
        request.StatusId, this._context, this.callingUserService, this.iss);
      await knowledgeBasePostService.UpdateAsync();

      return new CommandResult(entity.Id);
    }
  }
}

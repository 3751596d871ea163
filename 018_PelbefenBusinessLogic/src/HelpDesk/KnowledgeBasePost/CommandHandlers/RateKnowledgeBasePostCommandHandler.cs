/*
 * Records the calling user's star rating or like/dislike on a knowledge base post and refreshes
 * the post's aggregate counters. Handle first resolves the caller's identity and collects their
 * conditional group ids. It then asks the post repository for the post, filtered by those groups
 * and the knowledge base access levels, and returns Forbidden when no row comes back. A present
 * Value routes to the rating path and an absent one to the like path. Each path commits the user's
 * rating row, reads the aggregates back, writes them onto the post and fires the matching rule
 * event.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.CommandHandlers
{
  public class RateKnowledgeBasePostCommandHandler: IRequestHandler<RateKnowledgeBasePostCommand, ICommandResult>
  {
    private readonly ICallingUserService callingUserService;
    private readonly DAOContext context;
    private readonly UserConditionalGroupService conditionalGroupService;
    private readonly IServiceProvider serviceProvider;

    public RateKnowledgeBasePostCommandHandler(ICallingUserService callingUserService, DAOContext context, UserConditionalGroupService conditionalGroupService, IServiceProvider serviceProvider)
    {
      this.callingUserService = callingUserService;
      this.context = context;
      this.conditionalGroupService = conditionalGroupService;
      this.serviceProvider = serviceProvider;
    }


    public async Task<ICommandResult> Handle(RateKnowledgeBasePostCommand request, CancellationToken cancellationToken)
    {
      var identityId = this.callingUserService.IdentityId;
      // Without an identity nothing is read or written.
      if (!identityId.HasValue)
      {
        return new CommandResult(ResultStatus.BadRequest, "IdentityId is null");
      }

      var userGroups = await this.context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(identityId.Value);
      // Concrete groups without a conditional group id are dropped, so a user whose groups all
      // lack one passes an empty list to the visibility query.
      List<Guid> userGroupIds = userGroups.Data.Where(x=>x.UserConditionalGroupId.HasValue).Select(x=>x.UserConditionalGroupId!.Value).ToList();

      var accessLevels = await this.conditionalGroupService.GetKnowledgeBaseDataAccessLevel();
      // The read doubles as an access check: the post is looked up with the caller's user id,
      // group ids and access levels, and a null or empty Data means the caller cannot see it.
      var dataResult = await this.context.KnowledgeBasePostRepository.GetAsync(request.PostId, callingUserService.UserId, userGroupIds, accessLevels, new DataQuery());
      if (!(dataResult.Data?.Any() ?? false))
      {
        return new CommandResult(ResultStatus.Forbidden);
      }

      ICommandResult? result = null;
      if (request.Value.HasValue)
      {
        result = await HandleRateValue(identityId.Value, request.PostId, (double)request.Value!.Value, accessLevels);
      }

      if (!request.Value.HasValue)
      {
        var kbPost = dataResult.Data!.First();
        result = await HandleIsLike(kbPost, identityId.Value, request.PostId, request.IsLiked);
      }

      // Any non-OK outcome from either path collapses into a plain BadRequest without a message.
      // That includes the rating path's message for non-positive values and the
      // InternalServerError from caught exceptions.
      if (result != null && result.CommandStatus == ResultStatus.OK)
      {
        return result;
      }

      return new CommandResult(ResultStatus.BadRequest);
    }


    private async Task<ICommandResult> HandleRateValue(Guid identityId, Guid postId, double value, List<KnowledgeBaseDataAccessLevel> accessLevels)
    {
      // Zero and negative values are rejected before any write; for example, a value of 0 returns
      // BadRequest without touching the rating table.
      if (value <= 0)
      {
        return new CommandResult(ResultStatus.BadRequest, "Value should be greater than 0!");
      }
      try
      {
        await this.context.KnowledgeBasePostRatingRepository.AddOrUpdateAsync(identityId, postId, value, accessLevels);
        // The commit must precede GetAvgAsync so the average and count include this user's new or
        // changed rating. For example, existing ratings 4 and 2 plus a new 3 give an average of 3
        // over a count of 3.
        await this.context.CommitAsync();
        var avg = await this.context.KnowledgeBasePostRatingRepository.GetAvgAsync(postId);
        await this.context.KnowledgeBasePostRepository.ExecuteUpdateAverageRatingAndCount(postId, avg.AvgValue, avg.Count);
        // The rule engine receives a stub entity carrying only the post id, not the loaded post.
        var knowledgeBaseRules = new RulesInvoker(EventType.KnowledgeBasePostRating, new Domain.Entities.HelpDesk.KnowledgeBasePost { Id = postId }, this.context, this.serviceProvider);
        await knowledgeBaseRules.Invoke();
        return new CommandResult(new Pelbefen.DataAccess.Core.Helpers.DataAccessResult<Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.KnowledgeBaseAvgPostRateDto>(avg));
      }
      catch (Exception e)
      {
        // Failures in the write, the aggregate update or the rules all become InternalServerError
        // with the exception message, and the user's rating may already be committed by then.
        return new CommandResult(ResultStatus.InternalServerError, e.Message);
      }
    }

    private async Task<ICommandResult> HandleIsLike(Domain.Entities.HelpDesk.KnowledgeBasePost kbPost, Guid identityId, Guid postId, bool? isLiked)
    {
      try
      {
        // The user's existing rating row is read without change tracking and passed together with
        // the ids to UpdateLikeValue, which performs the write.
        var kbRating = await this.context.KnowledgeBasePostRatingRepository.GetAsNoTrackingAsync(identityId, postId);
        await this.context.KnowledgeBasePostRatingRepository.UpdateLikeValue(kbRating, identityId, postId, isLiked);
        // The commit comes before GetKbLikeSummary so the like and dislike counts include this
        // change.
        await this.context.CommitAsync();
        var kbLikeSummary = await this.context.KnowledgeBasePostRatingRepository.GetKbLikeSummary(postId);
        await this.context.KnowledgeBasePostRepository.UpdateLikeDislikeCount(postId, kbLikeSummary.LikeCount, kbLikeSummary.DislikeCount);
        
        // A null isLiked still updates the stored like value and the counts but fires no rule
        // event; true fires the like event and false fires the dislike event.
        if (isLiked.HasValue && isLiked.Value)
        {
          var rulesInvoker = new RulesInvoker(EventType.KnowledgeBasePostLike, new Domain.Entities.HelpDesk.KnowledgeBasePost { Id = postId }, context, serviceProvider);
          await rulesInvoker.Invoke();
        }
        else if (isLiked.HasValue && !isLiked.Value)
        {
          var rulesInvoker = new RulesInvoker(EventType.KnowledgeBasePostDislike, new Domain.Entities.HelpDesk.KnowledgeBasePost { Id = postId }, context, serviceProvider);
          await rulesInvoker.Invoke();
        }
        
        
        // The like summary is returned typed as the average-rating DTO.
        return new CommandResult(new Pelbefen.DataAccess.Core.Helpers.DataAccessResult<Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.KnowledgeBaseAvgPostRateDto>(kbLikeSummary!));
      }
      catch (Exception e)
      {
        return new CommandResult(ResultStatus.InternalServerError, e.Message);
      }
    }
  }
}

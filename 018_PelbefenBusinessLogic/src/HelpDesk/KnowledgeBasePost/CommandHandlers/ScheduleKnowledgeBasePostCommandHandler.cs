/*
 * Sets a post's publish and expiration dates and decides whether it goes live now or waits. Handle
 * loads the post, stamps the caller as last author along with the update time, derives Status by
 * comparing the publish date with local time, then saves and commits. Only when the commit reports
 * changed rows does it build a KnowledgeBasePostStatusService with the new status and run either
 * PublishAsync or ScheduleAsync.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.CommandHandlers
{
  public class ScheduleKnowledgeBasePostCommandHandler : UpdateCommandHandler<ScheduleKnowledgeBasePostCommand, Domain.Entities.HelpDesk.KnowledgeBasePost>
  {
    private readonly ICallingUserService callingUserService;

    public ScheduleKnowledgeBasePostCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, IServiceProvider serviceProvider)
      : base(context, mapper, serviceProvider)
    {
      this.callingUserService = callingUserService;
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePost> GetCRUDDAORepository()
    {
      return this._context.KnowledgeBasePostRepository;
    }

    public override async Task<ICommandResult> Handle(ScheduleKnowledgeBasePostCommand request, CancellationToken cancellationToken)
    {
      var entity = this._context.KnowledgeBasePostRepository.GetAsync(request.Id).Result.Data!.FirstOrDefault();
      entity!.LastAuthorId = this.callingUserService.UserId;
      entity.PublishDate = request.PublishDate;
      entity.ExpirationDate = request.ExpirationDate;
      // PublishDate must be set. A date one minute in the past gives Published, while a date equal
      // to or later than now gives Scheduled.
      entity.Status = request.PublishDate!.Value < DateTime.Now
        ? EKnowledgeBasePostStatus.Published
        : EKnowledgeBasePostStatus.Scheduled;
      entity.UpdatedDate = DateTime.Now;
      await this._context.KnowledgeBasePostRepository.EditAsync(entity);
      // If the commit changes no rows, the status service is skipped and the id is still returned
      // as success.
      if (await this._context.CommitAsync() > 0)
      {
        var knowledgeBasePostService = new KnowledgeBasePostStatusService(entity.Id,
          entity.Status!.Value, this._context, this.callingUserService, this.iss);
        try
        {
          if (request.PublishDate.Value < DateTime.Now)
          {
            await knowledgeBasePostService.PublishAsync(request.PublishDate, request.ExpirationDate);
          }
          else
          {
            await knowledgeBasePostService.ScheduleAsync(request.PublishDate, request.ExpirationDate);
          }
        }
        catch (Exception e)
        {
          // Service errors surface as InternalServerError with the message, after the entity
          // changes are already committed.
          return new CommandResult(ResultStatus.InternalServerError, e.Message);
        }
      }

      return new CommandResult(entity.Id);
    }
  }
}

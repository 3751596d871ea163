/*
 * Rule action that moves a knowledge base post to a given status. DoActionAsync loads the post and
 * stamps the calling user as last author and the current time as update date on the loaded object.
 * It then hands the post id and target status to KnowledgeBasePostStatusService.UpdateAsync.
 * AddToQueueAsync runs the action directly.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetKnowledgeBasePostArticleStatusParams
    {
        public Guid StatusId { get; set; }
    }
    public class SetKnowledgeBasePostArticleStatusAction : KnowledgeBasePostAction, IRuleAction
    {
        private readonly ICallingUserService _userService;
        private readonly IServiceProvider _serviceProvider;
        private SetKnowledgeBasePostArticleStatusParams _params;
        
        public SetKnowledgeBasePostArticleStatusAction(
            Guid knowledgeBasePostId, 
            ICallingUserService userService, 
            IServiceProvider serviceProvider, 
            SetKnowledgeBasePostArticleStatusParams @params, 
            DAOContext context) : base(knowledgeBasePostId, context)
        {
            this._userService = userService;
            this._serviceProvider = serviceProvider;
            this._params = @params;

        }
        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            return DoActionAsync();
        }

        public async Task DoActionAsync()
        {
            var kbDO = (await context.KnowledgeBasePostRepository.GetAsync(knowledgeBasePostId)).Data.FirstOrDefault();
            // The author and date are set on the loaded object before the status service runs;
            // this method itself issues no save.
            kbDO.LastAuthorId = _userService.UserId;
            // DateTime.Now gives the server's local time, not UTC.
            kbDO.UpdatedDate = DateTime.Now;

            await new KnowledgeBasePostStatusService(kbDO.Id, _params.StatusId, context, _userService, _serviceProvider).UpdateAsync();
        }
    }
}

/*
 * Rule action that archives a knowledge-base post. It builds a KnowledgeBasePostStatusService for
 * the post id, using the shared context, calling-user service and service provider, and awaits its
 * ArchiveAsync.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{

    public class ArchiveKnowledgeBasePostArticleAction : KnowledgeBasePostAction, IRuleAction
    {
        private readonly ICallingUserService _userService;
        private readonly IServiceProvider _serviceProvider;

        public ArchiveKnowledgeBasePostArticleAction(
            Guid knowledgeBasePostId,
            ICallingUserService userService,
            IServiceProvider serviceProvider,
            DAOContext context) : base(knowledgeBasePostId, context)
        {
            _userService = userService;
            _serviceProvider = serviceProvider;
        }

        public bool IsQueuable { get; set; }

        /// <summary>
        /// Queueing is not deferred here: this starts the archive immediately and returns that
        /// task.
        /// </summary>
        public Task AddToQueueAsync()
        {
            return DoActionAsync();
        }

        public async Task DoActionAsync()
        {
            // The second constructor argument is passed as null. The service is built on every run
            // and bound to this single post id.
            var statusService = new KnowledgeBasePostStatusService(
                knowledgeBasePostId,
                null,
                context,
                _userService,
                _serviceProvider);

            await statusService.ArchiveAsync();

        }
    }

}

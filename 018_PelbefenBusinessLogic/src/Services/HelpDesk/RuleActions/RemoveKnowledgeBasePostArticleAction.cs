/*
 * Rule action that removes a knowledge base post by id through the repository.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class RemoveKnowledgeBasePostArticleAction : KnowledgeBasePostAction, IRuleAction
{
    private readonly ICallingUserService _userService;
    private readonly IServiceProvider _serviceProvider;

    public RemoveKnowledgeBasePostArticleAction(
        Guid knowledgeBasePostId,
        ICallingUserService userService,
        IServiceProvider serviceProvider,
        DAOContext context)
    : base(knowledgeBasePostId, context)
    {
        _userService = userService;
        _serviceProvider = serviceProvider;
    }

    public bool IsQueuable { get; set; }

    public Task AddToQueueAsync()
    {
        // Does not queue; it performs the removal at once and returns that task.
        return DoActionAsync();
    }

    public async Task DoActionAsync()
    {
        // Everything is done by the repository call, keyed only by the post id.
        await context.KnowledgeBasePostRepository.RemoveKbPostAsync(knowledgeBasePostId);
    }

}

/*
 * Adds a comment to an issue for an anonymous requester, who proves access with an encoded access
 * key instead of a login. Handle opens a tenant context and checks that the key resolves to the
 * requested issue. It skips confirmed issues, and closed ones unless configuration allows comments
 * there, then sanitizes the content. It posts the comment through IssueCommentService while
 * impersonating the anonymous user and notifies listeners. Early skips return the issue id just as
 * a success does.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentAttachment;
using Microsoft.IdentityModel.Tokens;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComments.CommandHandlers
{
    public class CreateAnonymousIssueCommentCommandHandler : IRequestHandler<CreateAnonymousIssueCommentCommand, ICommandResult>
    {
        private readonly DAOContextFactory contextFactory;
        private readonly IItemChangeHubService itemChangeHub;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;

        public CreateAnonymousIssueCommentCommandHandler(DAOContextFactory contextFactory, IServiceProvider serviceProvider)
        {
            this.contextFactory = contextFactory;
            this.itemChangeHub = (IItemChangeHubService)serviceProvider.GetService(typeof(IItemChangeHubService));
            callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
        }

        public async Task<ICommandResult> Handle(CreateAnonymousIssueCommentCommand request, CancellationToken cancellationToken)
        {

            // The context is built for the tenant named in the request, with English as its
            // language, and is disposed when Handle returns.
            using var context = contextFactory.CreateContextForHorizon(request.DralaDexId, LanguageCode.EN_US);

            // The key arrives Base64Url-encoded and is decoded in place before the lookup.
            request.AccessKey = Base64UrlEncoder.Decode(request.AccessKey);

            var issueId = await IssueAccessKeyService.ResolveIssueIdAsync(context, request.DralaDexId, request.AccessKey);
            // A key that belongs to another issue, or that resolves to nothing, differs from
            // request.IssueId and ends in Forbidden.
            if (issueId != request.IssueId)
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            if (await context.IssueRepository.IsIssueConfirmed(request.IssueId))
                return new CommandResult(request.IssueId);

            // A closed issue takes comments only when the PossibilityToAddCommentToCloseIssue
            // entry exists with the value bool.TrueString ("True"); otherwise nothing is written.
            if (await context.IssueRepository.IsIssueClosed(request.IssueId) && !await context.Configuration.ExistsByKeyValue(ConfigurationKey.PossibilityToAddCommentToCloseIssue, bool.TrueString))
                return new CommandResult(request.IssueId);

            // If sanitizing throws, the whole content is HTML-encoded instead, so the markup is
            // stored as escaped text rather than dropped.
            try
            {
                request.Content = HtmlSanitizer.SanitizeHtmlMail(request.Content);
            }
            catch (Exception ex)
            {
                request.Content = System.Net.WebUtility.HtmlEncode(request.Content);
            }

            var dataQuery = new DataQuery().AddWith(nameof(UserLogin.DomainController)).AddWith(nameof(UserLogin.DefaultUserIdentity));
            var anonymousLogin = (await context.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController("anonymous.user", dataQuery)).Data[0];
            var userId = (Guid)anonymousLogin.DefaultUserIdentityId;
            var anonymousUser = (await context.UserIdentityRepository.GetWithPermissionsAsync(userId)).Data[0];
            // Loads the "anonymous.user" login with its default identity and domain controller,
            // then that identity with its permissions. The impersonation service makes the comment
            // appear written by this user.
            var userService = new ImpersonationCallingUserService(anonymousLogin, anonymousUser);

            var issueTypeId = await context.IssueRepository.GetIssueTypeId(request.IssueId);
            var statusId = await context.IssueRepository.GetIssueStatusId(request.IssueId);
            var parameters = new AddCommentToIssueActionParams()
            {
                Contents = request.Content,
                PersonId = userService.UserId,
                Attachments = request.Attachments?.ConvertAll(c => new IssueCommentAttachment()
                {
                    FileResourceId = c.FileResourceId,
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ContentAttachment = c.ContentAttachment,
                })
            };

            var personAbsenceService = new PersonAbsenceService(context);
            var commentService = new IssueCommentService(request.IssueId, context, userService,serviceProvider);
            await commentService.AddComment(parameters, issueTypeId);

            // Listeners are told that the issue was updated only after the comment has been added.
            await itemChangeHub.NotiffyItemChanged(Shared.Common.BusinessObjectType.Issue, request.IssueId, ItemChangeType.Update);

            return new CommandResult(request.IssueId);
        }
    }
}

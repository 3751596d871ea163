/*
 * Handles the command that assigns tags to an issue and returns the tags named in the request. The
 * issue is loaded with a new DataQuery, then checked for data permission and for confirmed or
 * closed state. AssignTagsToIssueAction does the write, using the context, the calling user,
 * PersonAbsenceService, a logger and AutoMapper. Afterwards the requested tags are read back and
 * mapped to TagInlineDto items as the result data. Unlike the other issue update handlers, it
 * sends no item change notification, and every successful or failing path returns from inside the
 * try or its catches.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Tags;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class UpdateIssueTagsCommandHandler
      : IRequestHandler<UpdateTagsOfIssueCommand, ICommandResult>
    {
        private readonly DAOContext context;
        /// <summary>
        /// The logger's category is RulesInvoker. It is not used in this handler and is only handed
        /// to the action, as are absenceService and mapper.
        /// </summary>
        private readonly ILogger<RulesInvoker> logger;
        private readonly ICallingUserService userService;
        private readonly PersonAbsenceService absenceService;
        private IMapper mapper;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        /// <summary>
        /// All dependencies, including the calling user service, arrive as constructor parameters,
        /// and no service provider is kept.
        /// </summary>
        public UpdateIssueTagsCommandHandler(
            DAOContext context,
            ICallingUserService userService,
            PersonAbsenceService absenceService,
            ILogger<RulesInvoker> logger,
            IMapper mapper,
            DataPermissionService dataPermissionService,
            IStringLocalizer<SharedResource> localizer)
        {
            this.context = context;
            this.logger = logger;
            this.userService = userService;
            this.absenceService = absenceService;
            this.mapper = mapper;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
        }

        public async Task<ICommandResult> Handle(UpdateTagsOfIssueCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // A new DataQuery is passed, and only the first row of the result is used.
                // Permission is decided on the loaded entity.
                var findIssueResult = await context.IssueRepository.GetAsync(request.Id, new DataQuery());
                var foundIssue = findIssueResult.Data!.FirstOrDefault();

                if (!await dataPermissionService.IsAccessibleAsync(foundIssue!))
                {
                    return new CommandResult(Utilities.ResultStatus.Forbidden);
                }

                // The confirmed check runs before the closed check, so an issue in both states
                // reports confirmed.
                if (foundIssue!.IsConfirmed())
                {
                    // The localized text's {0} is replaced with the issue number by string
                    // replacement. Number 42 yields "Ticket with number 42 is already confirmed!".
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", foundIssue!.Number));
                }

                if (foundIssue!.IsClosed())
                {
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", foundIssue!.Number));
                }

                // The action receives the whole TagIds list. The handler does not compare it with
                // the issue's current tags first.
                var a = new AssignTagsToIssueAction(request.Id, new AssignTagsToIssueActionParams(request.TagIds), context, userService, absenceService, logger, mapper);
                await a.DoActionAsync();

                // The result is built from the requested ids rather than re-read from the issue.
                // It lists whatever tags the repository returns for those ids.
                var resultTagsList = await context.Tag.GetAsync(request.TagIds);

                // Each tag becomes a TagInlineDto with its title, id and color. The list is
                // wrapped in a DataAccessResult and carried as the CommandResult's data.
                return new CommandResult(new DataAccessResult<TagInlineDto>(resultTagsList.Data!.ConvertAll((x) =>
                {
                    return new TagInlineDto
                    {
                        Tag = x.Title!,
                        TagId = x.Id,
                        Color = x.Color
                    };
                })));

            }
            catch (HttpNotFoundException hex)
            {
                // The exception's HResult is cast to ResultStatus and used as the returned status.
                return new CommandResult((Utilities.ResultStatus)hex.HResult, hex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception, including one from the action or the tag lookup, becomes
                // InternalServerError with the exception message.
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
            }

        }
    }
}

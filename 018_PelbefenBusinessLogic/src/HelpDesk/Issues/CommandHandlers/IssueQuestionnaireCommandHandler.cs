/*
 * Applies a submitted questionnaire to a help-desk issue. It loads the issue with its attribute
 * values and checks read access. It then hands the answers to the comment service, writes them
 * onto the issue and saves. The change set taken from the issue after mapping becomes history
 * entries, which are saved in a second commit. Failures inside that work are returned as a command
 * result whose status comes from the exception. The filled-questionnaire rules run only when no
 * failure was returned.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class IssueQuestionnaireCommandHandler : IRequestHandler<IssueQuestionnaireCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IssueHistoryService historyService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;

        public IssueQuestionnaireCommandHandler(
            DAOContext context,
            IServiceProvider serviceProvider,
            DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.callingUserService = serviceProvider.GetService<ICallingUserService>()!;
            this.historyService = serviceProvider.GetService<IssueHistoryService>()!;
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(IssueQuestionnaireCommand request, CancellationToken cancellationToken)
        {
            // Attribute values are loaded with the issue so the comment step and
            // UpdateAttributeValue work against the issue's existing values.
            var result = await context.IssueRepository.GetAsync(request.Id, new DataQuery { With = ["AttributeValues"] });
            var issue = result.Data.FirstOrDefault()!;

            if (!await dataPermissionService.IsAccessibleAsync(issue, AccessLevel.Read))
                return new CommandResult(ResultStatus.Forbidden);

            try
            {
                // With an empty answer list nothing is saved and the questionnaire flag is left as
                // it was, yet the rules below still run.
                if (request.AttributeValueList.Any())
                {
                    var issueAttributes = (await context.AttributeDefinitionDAORepository.GetAllAsync()).Data;
                    var issueService = new IssueCommentService(request.Id, context, callingUserService, serviceProvider);
                    // The comment step runs before the answers are mapped, so it sees the issue's
                    // attribute values as they stood before this request.
                    await issueService.AddCommentIfRequiredWithStatusAttributeRemove(issue, request.AttributeValueList, issueAttributes);

                    issue.IsQuestionnaireFill = true;
                    MapAttributes(issue, request.AttributeValueList, issueAttributes);
                    // The change set is read after mapping but before EditAsync and CommitAsync,
                    // and is what the history service turns into entries.
                    var toHistory = issue.Changes;

                    await context.IssueRepository.EditAsync(issue);
                    await context.CommitAsync();

                    var issueHistoryEntries = await historyService.GetIssueHistory(issue, toHistory, issueAttributes);
                    if (issueHistoryEntries.Any())
                    {
                        foreach (var issueHistory in issueHistoryEntries)
                        {
                            await context.IssueHistoryRepository.AddAsync(issueHistory);
                        }

                        // History entries get their own commit, so the issue edit is already saved
                        // before this second save runs.
                        await context.CommitAsync();
                    }
                }
            }
            catch (HttpException ex) when (ex.HResult == (int)ResultStatus.Forbidden)
            {
                return new CommandResult(ResultStatus.Forbidden, ex.Message);
            }
            catch (HttpException ex)
            {
                return new CommandResult((ResultStatus)ex.HResult, ex.Message);
            }
            catch (Exception ex)
            {
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }

            // This line is reached only when no catch returned.
            await new RulesInvoker(EventType.FilledIssueQuestionnaire, issue, context, serviceProvider).Invoke();

            return new CommandResult { CommandStatus = ResultStatus.OK };
        }

        private void MapAttributes(Issue issue, List<AttributeValueForManipulationDto> attributeValues, List<AttributeDefinition> issueAttributes)
        {
            // i counts only answers whose definition exists. For answers with attribute ids X
            // (unknown), Y and Z, Y is passed 0 and Z is passed 1.
            var i = 0;
            foreach (var attributeValue in attributeValues)
            {
                var attributeDefinition = issueAttributes.Where(x => x.Id == attributeValue.AttributeId).FirstOrDefault();

                if (attributeDefinition != null)
                {
                    issue.UpdateAttributeValue(attributeDefinition, attributeValue, i++);
                }
            }
        }
    }
}

/*
 * Reads all Jira issue status records from the database and maps each one to a JiraIssueStatusDto.
 * It fills both NameTranslated and FullPathNameTranslated with text in the current user's
 * language. The repository is cast to the concrete ReadDAORepository so GetAllAsync can be called
 * with the request as query input. Convert then swaps each entity for its DTO inside the same
 * result. Any exception becomes an InternalServerError result holding the exception text rather
 * than propagating.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using MediatR;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Web.DTO.Common.Commands;


namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// Handles queries for retrieving Jira issue status configurations from the database with localized text mapping.
/// </summary>
internal class GetJiraIssueStatusesListQueryHandler : IRequestHandler<GetJiraIssueStatusesListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService userService;
    private readonly IMapper mapper;

    public GetJiraIssueStatusesListQueryHandler(DAOContext context, ICallingUserService userService, IMapper mapper)
    {
        this.context = context;
        this.userService = userService;
        this.mapper = mapper;
    }

    /// <summary>
    /// Retrieves all Jira issue statuses, maps them to DTOs, and applies localized text to each item.
    /// </summary>
    public async Task<ICommandResult> Handle(GetJiraIssueStatusesListQuery request, CancellationToken cancellationToken)
    {
        try
        {
            // A repository of any other runtime type makes this cast throw, and the catch turns
            // that into an error result.
            var query = (ReadDAORepository<JiraIssueStatus, JiraIssueStatusEF>)context.JiraIssueStatusRepository;
            var result = await query.GetAllAsync(request);

            var items = result.Convert(data =>
            {
                var dto = mapper.Map<JiraIssueStatusDto>(data);
                dto.NameTranslated = dto?.Name?.GetTextOrDefault(context.UserLanguage);
                // Each translated property is resolved on its own, so a null FullPathName leaves
                // only FullPathNameTranslated null.
                dto.FullPathNameTranslated = dto?.FullPathName?.GetTextOrDefault(context.UserLanguage);
                return dto;
            });

            return new CommandResult(items);
        }
        catch (Exception e)
        {
            return new CommandResult(ResultStatus.InternalServerError, e.ToString());
        }
    }
}

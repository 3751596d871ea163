/*
 * Reads all Jira issue priority records from the database, not from Jira. AutoMapper maps each
 * record to a JiraIssuePriorityDto, and NameTranslated is filled with the name's text in the
 * current user's language. The repository is cast to the concrete ReadDAORepository to reach
 * GetAllAsync, which takes the request itself as its query input. Convert keeps the result wrapper
 * while replacing each entity with its DTO. Any exception, including a failed cast, becomes an
 * InternalServerError result with the exception text.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.Jira;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Pelbefen.Web.DTO.HelpDesk.JiraIssuePriority;


namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// Handles queries for retrieving Jira issue priority configurations from the database with localized text mapping.
/// </summary>
public class GetJiraIssuePrioritiesListQueryHandler : IRequestHandler<GetJiraIssuePrioritiesListQuery, ICommandResult>
{
    private readonly DAOContext context;
    private readonly ICallingUserService userService;
    private readonly IMapper mapper;

    public GetJiraIssuePrioritiesListQueryHandler(DAOContext context, ICallingUserService userService, IMapper mapper)
    {
        this.context = context;
        this.userService = userService;
        this.mapper = mapper;
    }

    /// <summary>
    /// Retrieves all Jira issue priorities, maps them to DTOs, and applies localized text to each item.
    /// </summary>
    public async Task<ICommandResult> Handle(GetJiraIssuePrioritiesListQuery request, CancellationToken cancellationToken)
    {
        try
        {
            // If the repository has a different runtime type, this cast throws
            // InvalidCastException, which the catch below turns into an error result.
            var query = (ReadDAORepository<JiraIssuePriority, JiraIssuePriorityEF>)context.JiraIssuePriorityRepository;
            var result = await query.GetAllAsync(request);

            var items = result.Convert(data =>
            {
                var dto = mapper.Map<Web.DTO.HelpDesk.JiraIssuePriority.JiraIssuePriorityDto>(data);
                // The language comes from the context's UserLanguage. A null Name leaves
                // NameTranslated null instead of throwing.
                dto.NameTranslated = dto?.Name?.GetTextOrDefault(context.UserLanguage);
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

using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;

namespace Pelbefen.BusinessLogic.Extensions.AtlassianJira.QueryHandlers;

/// <summary>
/// One stored Jira issue status by id, read through the shared get handler.
/// </summary>
public class GetJiraIssueStatusesQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetJiraIssueStatusesQuery, JiraIssueStatus>(context, mapper)
{
    protected override IReadDAORepository<JiraIssueStatus> GetReadDAORepository() => _context.JiraIssueStatusRepository;
}

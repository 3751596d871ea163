using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.JiraProject.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.JiraProject.QueryHandlers;

/// <summary>
/// One stored Jira project by id, read through the shared get handler.
/// </summary>
public class GetJiraProjectQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetJiraProjectQuery, Domain.Entities.HelpDesk.JiraProject>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.HelpDesk.JiraProject> GetReadDAORepository() => _context.JiraProjectRepository;
}

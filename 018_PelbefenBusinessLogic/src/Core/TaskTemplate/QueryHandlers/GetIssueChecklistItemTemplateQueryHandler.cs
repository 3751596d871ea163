/*
 * Returns a single checklist item template. The base get handler does all the work, and this class
 * supplies only the template repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Queries;

namespace Pelbefen.BusinessLogic.Core.TaskTemplate.QueryHandlers;

public class GetIssueChecklistItemTemplateQueryHandler : GetQueryHandler<GetIssueChecklistItemTemplateQuery, Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate>
{
    public GetIssueChecklistItemTemplateQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// The base query handler reads the template through this repository.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate> GetReadDAORepository()
    {
        return _context.IssueChecklistItemTemplateRepository;
    }
}

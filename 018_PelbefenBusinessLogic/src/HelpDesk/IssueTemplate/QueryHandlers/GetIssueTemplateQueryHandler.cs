/*
 * Fetches a single issue template through the base get handler. The only thing supplied here is
 * the repository, the context's IssueTemplateRepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueTemplate.QueryHandlers
{
    public class GetIssueTemplateQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetIssueTemplateQuery, Domain.Entities.HelpDesk.IssueTemplate>(context, mapper)
    {
        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueTemplate> GetReadDAORepository() => this._context.IssueTemplateRepository;
    }
}

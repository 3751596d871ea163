using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePreview.QueryHandlers;

/// <summary>
/// One record of a user opening an issue by id, read through the shared get handler.
/// </summary>
public class GetIssuePreviewQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetIssuePreviewQuery, Domain.Entities.HelpDesk.IssuePreview>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.HelpDesk.IssuePreview> GetReadDAORepository() => _context.IssuePreviewRepository;
}

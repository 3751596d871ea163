/*
 * The shared GetListQueryHandler, built with the same context and mapper, does the reading and
 * mapping, and this class supplies only the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePreview.QueryHandlers
{
    /// <summary>
    /// Lists the records of users opening issues through the shared list handler.
    /// </summary>
    public class GetIssuePreviewListQueryHandler : GetListQueryHandler<GetIssuePreviewListQuery, Domain.Entities.HelpDesk.IssuePreview>
    {
        public GetIssuePreviewListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// Read from the context the base handler holds, on each call.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssuePreview> GetReadDAORepository()
        {
            return _context.IssuePreviewRepository;
        }
    }
}

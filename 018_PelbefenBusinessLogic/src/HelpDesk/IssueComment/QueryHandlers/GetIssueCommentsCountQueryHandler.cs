/*
 * Answers a count query for issue comments by passing the query object as it is to the comment
 * repository's CountAsync. The number that comes back is stored as the total count of an otherwise
 * empty DataAccessResult, so callers read it from the result's count metadata rather than from
 * data rows.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;
using Pelbefen.Web.DTO.Reports.ReportData;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComment.QueryHandlers
{
    public class GetIssueCommentsCountQueryHandler : GetQueryHandler<GetIssueCommentsCountQuery, Domain.Entities.HelpDdesk.IssueComment>
    {

        public GetIssueCommentsCountQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// Names the comment repository for the base get handler; Handle below reaches the same
        /// repository directly through the context.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueComment> GetReadDAORepository()
        {
            return _context.IssueCommentRepository;
        }
        public override async Task<ICommandResult> Handle(GetIssueCommentsCountQuery request, CancellationToken cancellationToken)
        {
            var result = await _context.IssueCommentRepository.CountAsync(request);
            // No data rows are put in this result; the count travels only through SetTotalCount.
            var dataResult = new DataAccessResult<ReportDataDto>
            {
            };
            dataResult.SetTotalCount(result);

            return new CommandResult(dataResult) { CommandStatus = ResultStatus.OK };
        }
    }
}

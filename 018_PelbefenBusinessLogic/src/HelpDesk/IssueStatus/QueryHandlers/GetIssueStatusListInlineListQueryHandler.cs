/*
 * Builds the inline list of issue statuses as IssueStatusListDto rows from the status repository.
 * When a category is given and the request is not for closing, it first asks for statuses of that
 * category. If that yields nothing, it falls back to the closing statuses or to the general list
 * filtered by issue type and the comment flag. Finally, for any category, it appends that
 * category's statuses that have no issue type.
 */
using AutoMapper;

using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueStatus.QueryHandlers
{
    public class GetIssueStatusListInlineListQueryHandler : GetListQueryHandler<GetIssueStatusListInlineListQuery, Domain.Entities.HelpDdesk.IssueStatus>,
        IRequestHandler<GetIssueStatusListInlineListQuery, ICommandResult>
    {
        public GetIssueStatusListInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueStatus> GetReadDAORepository()
        {
            return _context.IssueStatusRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueStatusListInlineListQuery request, CancellationToken cancellationToken)
        {
            // Adds "Name.Entries" before any lookup, since every repository call below receives
            // the request itself.
            request.AddWith("Name.Entries");

            DataAccessResult<IssueStatusListDto>? result = null;

            // When IsClosing is set, this lookup is skipped and result stays null, so the fallback
            // below picks the closing statuses.
            if (request.IssueCategoryId.HasValue && !request.IsClosing)
            {
                result = await _context.IssueStatusRepository.GetAllForListByCategory(request.IssueCategoryId.Value, request.IssueTypeId, request.AvailableForComment, request);
            }

            // Example: the category is given but has no matching rows, so Count is 0 and the
            // general list by type and comment flag is used instead.
            if (result == null || result.Data.Count == 0)
            {
                if (request.IsClosing)
                {
                    result = await _context.IssueStatusRepository.GetAllForListClosing(request.IssueTypeId, request);
                }
                else
                {
                    result = await _context.IssueStatusRepository.GetAllForListAsync(request.IssueTypeId, request.AvailableForComment, request);
                }
            }

            // This runs after whichever lookup produced result, so the category's statuses with no
            // type always come after the other rows.
            if (request.IssueCategoryId.HasValue)
            {
                var withNoType = await _context.IssueStatusRepository.GetAllForListByCategoryWithNoIssueType(request.IssueCategoryId, request.IsClosing, request.AvailableForComment, request);

                result.Data.AddRange(withNoType.Data);
            }

            return new CommandResult(result);
        }
    }
}

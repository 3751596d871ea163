/*
 * Returns issue-status entities mapped to IssueStatusDto with names translated into the user's
 * language. When a category is given, category statuses are tried first, whatever IsClosing says.
 * If that returns nothing, it uses the closing statuses or the general list by issue type and
 * comment flag.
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

namespace Pelbefen.BusinessLogic.HelpDesk.IssueType.QueryHandlers
{
    public class GetIssueStatusListQueryHandler : GetListQueryHandler<GetIssueStatusListQuery, Domain.Entities.HelpDdesk.IssueStatus>,
        IRequestHandler<GetIssueStatusListQuery, ICommandResult>
    {
        public GetIssueStatusListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueStatus> GetReadDAORepository()
        {
            return _context.IssueStatusRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueStatusListQuery request, CancellationToken cancellationToken)
        {
            DataAccessResult<Domain.Entities.HelpDdesk.IssueStatus>? result = null;

            // Unlike the inline list handler, IsClosing does not skip this category lookup.
            if (request.IssueCategoryId.HasValue)
            {
                result = await _context.IssueStatusRepository.GetAllByCategory(request.IssueCategoryId.Value, request.IssueTypeId, request.AvailableForComment, request);
            }

            if (result == null || result.Data.Count == 0)
            {
                if (request.IsClosing)
                {
                    // Only the type id is passed here, not the request, and "Name.Entries" is not
                    // added on this branch.
                    result = await _context.IssueStatusRepository.GetAllClosing(request.IssueTypeId);
                }
                else
                {
                    // The include is added only on the non-closing fallback, just before
                    // GetAllAsync receives the request.
                    request.AddWith("Name.Entries");

                    result = await _context.IssueStatusRepository.GetAllAsync(request.IssueTypeId, request.AvailableForComment, request);
                }
            }

            // Each entity is mapped to a DTO, and NameTranslated stays null when Name is null.
            return new CommandResult(result.Convert(x =>
            {
                var dto = mapper.Map<IssueStatusDto>(x);

                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);

                return dto;
            }));
        }
    }
}

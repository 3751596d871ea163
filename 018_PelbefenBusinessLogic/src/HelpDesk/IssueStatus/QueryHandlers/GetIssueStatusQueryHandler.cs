/*
 * Fetches one issue status by Id and returns it as an IssueStatusDto whose NameTranslated holds
 * the name in the current user's language.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;

using MediatR;

using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueStatus.QueryHandlers
{
    public class GetIssueStatusQueryHandler : GetQueryHandler<GetIssueStatusQuery, Domain.Entities.HelpDdesk.IssueStatus>
    {
        public GetIssueStatusQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueStatus> GetReadDAORepository()
        {
            return _context.IssueStatusRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueStatusQuery request, CancellationToken cancellationToken)
        {
            // Added before GetAsync so the lookup, which receives the request, gets the
            // Name.Entries path.
            request.AddWith("Name.Entries");

            var entity = await GetReadDAORepository().GetAsync(request.Id, request);
            // Convert maps the entity held inside the data-access result and keeps it wrapped in
            // that result.
            var item = entity.Convert(x =>
            {
                var dto = mapper.Map<IssueStatusDto>(x);

                // Stays null when the status has no Name.
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);

                return dto;
            });

            return new CommandResult(item);
        }
    }
}

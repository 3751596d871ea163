/*
 * Returns a single issue type by Id as an IssueTypeDto whose NameTranslated holds the name in the
 * current user's language. It follows the same pattern as the list handler on the GetQueryHandler
 * base: the repository comes from GetReadDAORepository, and Handle requests the name entries
 * before reading.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueType.QueryHandlers
{
    public class GetIssueTypeQueryHandler : GetQueryHandler<GetIssueTypeQuery, Domain.Entities.HelpDdesk.IssueType>
    {
        public GetIssueTypeQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueType> GetReadDAORepository()
        {
            return _context.IssueTypeRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueTypeQuery request, CancellationToken cancellationToken)
        {
            request.AddWith("Name.Entries");
            var result = await GetReadDAORepository().GetAsync(request.Id, request);
            // NameTranslated stays null for an issue type without a Name, because of the
            // null-conditional call.
            return new CommandResult(result.Convert(x => { var y = mapper.Map<IssueTypeDto>(x); y.NameTranslated = x.Name?.GetText(_context.UserLanguage); return y; }));
        }
    }
}

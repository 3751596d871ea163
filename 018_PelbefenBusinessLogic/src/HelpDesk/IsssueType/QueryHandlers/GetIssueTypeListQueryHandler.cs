/*
 * Returns the list of issue types for a list query, each mapped to IssueTypeDto with its name in
 * the current user's language. It reuses the GetListQueryHandler base for the context and mapper
 * and points it at the issue type repository. Handle is overridden to request the name entries and
 * fill in the translated name.
 */
using AutoMapper;
using MediatR;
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
    public class GetIssueTypeListQueryHandler : GetListQueryHandler<GetIssueTypeListQuery, Domain.Entities.HelpDdesk.IssueType>, IRequestHandler<GetIssueTypeListQuery, ICommandResult>
    {
        public GetIssueTypeListQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueType> GetReadDAORepository()
        {
            return _context.IssueTypeRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueTypeListQuery request, CancellationToken cancellationToken)
        {
            // Asks for Name.Entries to be loaded with each issue type, because the mapping below
            // reads Name through GetText for the user's language.
            request.AddWith("Name.Entries");
            var result = await GetReadDAORepository().GetAllAsync(request);
            // An issue type with no Name gets a null NameTranslated rather than an exception,
            // because of the null-conditional call.
            return new CommandResult(result.Convert(x => { var y = mapper.Map<IssueTypeDto>(x); y.NameTranslated = x.Name?.GetText(_context.UserLanguage); return y; }));
        }
    }
}

/*
 * Answers the distinct-conditional-groups query by asking the conditional group repository for its
 * distinct groups. Only the first element of the returned list is placed in the result; an empty
 * list yields a result built with null. The class derives from the generic list query handler,
 * which it points at the conditional group repository, but it overrides Handle with this narrower
 * lookup.
 */
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionalGroup.QueryHandlers
{
    /// <summary>
    /// Handler za <see cref="GetDistinctUserConditionalGroupsListQuery"/>.
    /// </summary>
    public class GetDistinctUserConditionalGroupsListQueryHandler
        : GetListQueryHandler<GetDistinctUserConditionalGroupsListQuery, Domain.Entities.AccessLevels.UserConditionalGroup>,
        IRequestHandler<GetDistinctUserConditionalGroupsListQuery, ICommandResult>
    {
        public GetDistinctUserConditionalGroupsListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// This hook gives the base list handler the conditional group repository as its read
        /// source.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.AccessLevels.UserConditionalGroup> GetReadDAORepository()
        {
            return _context.UserConditionalGroupRepository;
        }

        public override async Task<ICommandResult> Handle(GetDistinctUserConditionalGroupsListQuery request, CancellationToken cancellationToken)
        {
            // Data is indexed and counted below, so the repository result is expected to expose a
            // list.
            var UserConditionalGroups = await _context.UserConditionalGroupRepository.GetDistinctUserConditionalGroupsAsync();
            // The count check guards the [0] index below. With zero items the code falls through
            // to the null result instead of throwing.
            if (UserConditionalGroups.Data.Count > 0)
            {
                // Only element 0 goes out. For example, if three entries come back, the caller
                // receives just the first one.
                return new CommandResult { Data = UserConditionalGroups.Data[0] };
            }

            // An empty repository result becomes a CommandResult constructed with null, so callers
            // must handle a result without data.
            return new CommandResult(null);
        }
    }
}

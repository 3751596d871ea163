/*
 * Returns one user group entry for the current caller's access level. It asks the conditional
 * group service for that level, passes it to the user group repository's distinct query, and keeps
 * only the first row of what comes back, or gives a null result when there are none.
 */
namespace Pelbefen.BusinessLogic.Core.UserGroup.QueryHandlers
{
    using AutoMapper;
    using MediatR;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.BusinessLogic.Core.Services;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.UserGroups;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.UserGroup;
    using Pelbefen.Web.DTO.Core.UserGroup.Queries;
    using System.Threading;
    using System.Threading.Tasks;

    public class GetDistinctUserGroupsListQueryHandler : GetListQueryHandler<GetDistinctUserGroupsListQuery, Domain.Entities.UserGroups.UserGroup>, IRequestHandler<GetDistinctUserGroupsListQuery, ICommandResult>
    {
        /// <summary>
        /// Supplies the access level that scopes the repository query in Handle.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;
        public GetDistinctUserGroupsListQueryHandler(
            DAOContext context,
            IMapper mapper,
            UserConditionalGroupService conditionalGroupService)
            : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Domain.Entities.UserGroups.UserGroup> GetReadDAORepository()
        {
            return this._context.UserGroupRepository;
        }

        public override async Task<ICommandResult> Handle(GetDistinctUserGroupsListQuery request, CancellationToken cancellationToken)
        {
            var currentConditionalGroup = await this.conditionalGroupService.GetUserGroupDataAccessLevel();
            // The level from the line above has to be fetched first because it filters which
            // groups the repository returns.
            var result = await _context.UserGroupRepository.GetDistinctUserGroupsAsync(currentConditionalGroup, false);

            // With rows [A, B], the result carries only A; an empty list yields a result built
            // from null.
            if (result.Data.Count > 0)
            {
                return new CommandResult()
                {
                    Data = result.Data[0]
                };
            }
            else
            {
                return new CommandResult(null);
            }
        }
    }
}

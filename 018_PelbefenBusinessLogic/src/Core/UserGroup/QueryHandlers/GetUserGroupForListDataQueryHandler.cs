/*
 * Lists user groups for list views, limited to the caller's access level. Handle fetches that
 * level from the conditional group service, then passes it with the whole query to the
 * repository's list method and wraps the repository result unchanged in a CommandResult.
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
    using Pelbefen.Web.DTO.Core.UserGroup.Queries;
    using System.Threading;
    using System.Threading.Tasks;

    internal class GetUserGroupForListDataQueryHandler : GetListQueryHandler<GetUserGroupForListDataQuery, Domain.Entities.UserGroups.UserGroup>, IRequestHandler<GetUserGroupForListDataQuery, ICommandResult>
    {
        /// <summary>
        /// Provides the access level that is read at the start of each Handle call.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;
        public GetUserGroupForListDataQueryHandler(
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

        public override async Task<ICommandResult> Handle(GetUserGroupForListDataQuery request, CancellationToken cancellationToken)
        {
            var currentConditionalGroup = await this.conditionalGroupService.GetUserGroupDataAccessLevel();
            // The request itself is handed to the repository, so whatever list options it carries
            // are read by the repository, not by this handler.
            return new CommandResult(await _context.UserGroupRepository.GetAllForListAsync(currentConditionalGroup, request, false));
        }
    }
}

/*
 * Answers the user group list query along one of three paths. Data access levels from
 * UserConditionalGroupService are loaded first on every call. AssigneeGroups takes precedence and
 * returns groups of the AssigneeGroup type, passing those levels. Otherwise a UserId returns that
 * user's groups. Otherwise all groups with members are returned, passing the levels and the
 * requested group type.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.UserGroup.QueryHandlers
{
   public class GetUserGroupListQueryHandler : GetListQueryHandler<GetUserGroupListQuery, Domain.Entities.UserGroups.UserGroup>, IRequestHandler<GetUserGroupListQuery, ICommandResult>
   {
      /// <summary>
      /// Injected, unlike the services that the command handlers create with new.
      /// </summary>
      private readonly UserConditionalGroupService conditionalGroupService;

      public GetUserGroupListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
      {
         this.conditionalGroupService = conditionalGroupService;
      }

      protected override IReadDAORepository<Domain.Entities.UserGroups.UserGroup> GetReadDAORepository()
      {
         return _context.UserGroupRepository;
      }

      public async override Task<ICommandResult> Handle(GetUserGroupListQuery request, CancellationToken cancellationToken)
      {

         // Loaded even when the UserId path follows, which does not use them.
         List<UserGroupDataAccessLevel> userGroupDataAccessLevels = await conditionalGroupService.GetUserGroupDataAccessLevel();
         if (request.AssigneeGroups)
         {
            return new CommandResult(await _context.UserGroupRepository.GetAllForTypeAsync(UserGroupType.AssigneeGroup, userGroupDataAccessLevels, request));
         }
         else if (request.UserId != null)
         {
            // For a single user the levels are not passed; the null and the two false arguments
            // are fixed here.
            return new CommandResult(await _context.UserGroupRepository.GetAllUserGroupForUser(request.UserId, null, request, false, false));
         }
         // The fallback path hands the whole request, the levels, a fixed false flag and
         // request.GroupType to the repository.
         return new CommandResult(await _context.UserGroupRepository.GetAllWithMembersAsync(request, userGroupDataAccessLevels, false,request.GroupType));
      }
   }
}

/*
 * Removes one person from one user group. The membership row's id is looked up by person and
 * group; if it is found, that row is removed through the member repository. Otherwise an error
 * message is added to a result carrying the person id. The commit, the role marking sync for the
 * person and queuing the person with the help desk access service run in both cases.
 */
using MediatR;

using AutoMapper;
using Microsoft.Extensions.Localization;

using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;

using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserGroup.Commands;

namespace Pelbefen.BusinessLogic.Core.UserGroup.CommandHandlers
{
   public class RemoveUserGroupMemberCommandHandler : DeleteCommandHandler<RemoveUserGroupMemberCommand, Domain.Entities.UserGroups.UserGroupMember>
   {
      public RemoveUserGroupMemberCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
      {
      }
      protected override ICRUDDAORepository<Domain.Entities.UserGroups.UserGroupMember> GetCRUDDAORepository()
      {
         return _context.UserGroupMemberRepository;
      }

      public async override Task<ICommandResult> Handle(RemoveUserGroupMemberCommand request, CancellationToken cancellationToken)
      {
         // Hier wird die Prüfung implementiert, ob die Person überhaupt Mitglied ist.
         CommandResult result = new CommandResult(request.PersonId);
         // The delete needs the membership row's own id, not the person id, so that id is looked
         // up first.
         Guid? memberId = await _context.UserGroupMemberRepository.GetMemberId(request.PersonId, request.UserGroupId);
         if (memberId != null)
         {
            await GetCRUDDAORepository().RemoveAsync(memberId.Value);
         }
         else
         {
            // The error key is empty, unlike in the assign handler, which keys errors by person
            // id.
            result.AddErrorMessage("", $"Person with ID {request.PersonId} is not a member of user group with ID {request.UserGroupId} !");
         }
         await _context.CommitAsync();
         PersonRoleMarkingService personRoleMarkingService = new PersonRoleMarkingService(_context);
         // Synchronize is given a single id here, while the other handlers pass a list.
         await personRoleMarkingService.Synchronize(request.PersonId);
         IssueUserAccessService helpdeskService = new IssueUserAccessService(_context);
         // This queues request.PersonId, the same value used just
         // above.
         await helpdeskService.AddUserToQueue(request.PersonId);
         return result;
      }
   }
}

/*
 * Deletes a user group softly: instead of removing the row, it stamps RemovedDate with local time
 * and RemovedById with the calling user, saves the edit and commits. The member person ids are
 * read first so their role markings can be synchronized once the group is marked removed.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;

using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;

using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserGroup.Commands;

namespace Pelbefen.BusinessLogic.Core.UserGroup.CommandHandlers
{
   public class DeleteUserGroupCommandHandler : DeleteCommandHandler<DeleteUserGroupCommand, Domain.Entities.UserGroups.UserGroup>
   {
      /// <summary>
      /// Supplies the UserId that is written to RemovedById.
      /// </summary>
      private Common.Services.ICallingUserService userService;
      public DeleteUserGroupCommandHandler(DAOContext context, IMapper mapper, Common.Services.ICallingUserService userService) : base(context, mapper)
      {
         this.userService = userService;
      }

      protected override ICRUDDAORepository<Domain.Entities.UserGroups.UserGroup> GetCRUDDAORepository()
      {
         return _context.UserGroupRepository;
      }

      public async override Task<ICommandResult> Handle(DeleteUserGroupCommand request, CancellationToken cancellationToken)
      {
         // Member ids are taken before the group is changed; they are the list handed to
         // Synchronize after the removal stamp.
         List<Guid> memberIds = await _context.UserGroupRepository.GetUserGroupMemberPersonIds(request.Id);
         Domain.Entities.UserGroups.UserGroup? userGroup = (await _context.UserGroupRepository.GetAsync(request.Id)).Data.FirstOrDefault();
         // DateTime.Now is local server time, not UTC.
         userGroup!.RemovedDate = DateTime.Now;
         userGroup.RemovedById = userService.UserId;
         await _context.UserGroupRepository.EditAsync(userGroup);
         await _context.CommitAsync();
         PersonRoleMarkingService personRoleMarkingService = new PersonRoleMarkingService(_context);
         await personRoleMarkingService.Synchronize(memberIds);
         return new CommandResult(request.Id);
      }
   }
}

/*
 * Adds a batch of people to a user group. Each person id is checked against the group's existing
 * members, and a person who is already assigned gets an error message that names them. The rest
 * are inserted as UserGroupMember rows and committed together. Afterwards the role markings of the
 * newly added people are synchronized and, if anyone was added, the group is queued with the help
 * desk access service. The result carries the group id plus any error messages.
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
    public class AssignMemeberToUserGroupCommandHandler : CreateCommandHandler<AssignMemeberToUserGroupCommand, Domain.Entities.UserGroups.UserGroupMember>
    {
        public AssignMemeberToUserGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<UserGroupMember> GetCRUDDAORepository()
        {
            return _context.UserGroupMemberRepository;
        }

        public override async Task<ICommandResult> Handle(AssignMemeberToUserGroupCommand request, CancellationToken cancellationToken)
        {
            // Der User will wissen ob die Person schon zugewiesen ist.
            CommandResult result = new(request.UserGroupId);

            List<Guid> idsToAdd = new List<Guid>();

            foreach (Guid item in request.PersonIds)
            {
                if (!_context.UserGroupMemberRepository.ExistsMember(request.UserGroupId, item))
                {
                    idsToAdd.Add(item);
                }
                else
                {
                    string fullname = await _context.PersonDAORepository.GetPersonFullName(item);
                    // The error is keyed by the person id string, so the caller can match each
                    // message to the id it sent; for example, two people who were already assigned
                    // give two entries.
                    result.AddErrorMessage(item.ToString(), $"Person {fullname} has already been assigned to this user group!");
                }
            }

            foreach (Guid id in idsToAdd)
            {
                UserGroupMember member = new UserGroupMember { Id = Guid.NewGuid(), DralaDexId = _context.DralaDexId, UserGroupId = request.UserGroupId, PersonId = id };
                await GetCRUDDAORepository().AddAsync(member);
            }
            // All new members are committed together before the follow-up services run.
            await _context.CommitAsync();

            PersonRoleMarkingService personRoleMarkingService = new PersonRoleMarkingService(_context);
            // Synchronize is also called with an empty list, which happens when every person was
            // already a member.
            await personRoleMarkingService.Synchronize(idsToAdd);

            if (idsToAdd.Count > 0)
            {
                IssueUserAccessService helpdeskService = new IssueUserAccessService(_context);
                // The group that received new members is passed to AddGroupToQueue.
                await helpdeskService.AddGroupToQueue(request.UserGroupId);
            }
            return result;
        }
    }
}

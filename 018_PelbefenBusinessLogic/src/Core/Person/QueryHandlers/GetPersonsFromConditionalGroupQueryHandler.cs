/*
 * Returns the persons of the requested user conditional groups. It hands the group ids to
 * UserConditionalGroupService.GetUsersFromGroups and wraps the persons in a DataAccessResult
 * inside a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    // Revised: 2025-11-13_01 - Query handler for fetching users from multiple groups
    internal class GetPersonsFromConditionalGroupQueryHandler :
        IRequestHandler<GetPersonsFromConditionalGroupQuery, ICommandResult>
    {
        /// <summary>
        /// This is the only dependency. The handler touches no context and reads nothing but the
        /// service.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetPersonsFromConditionalGroupQueryHandler(UserConditionalGroupService conditionalGroupService)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        public async Task<ICommandResult> Handle(
            GetPersonsFromConditionalGroupQuery request,
            CancellationToken cancellationToken)
        {
            // The group ids go to the service as given, so any handling of empty or repeated ids
            // is decided by GetUsersFromGroups.
            return new CommandResult(new DataAccessResult<Pelbefen.Domain.Entities.Users.Person>(await conditionalGroupService.GetUsersFromGroups(
                request.UserConditionalGroupIds)));
        }
    }
}

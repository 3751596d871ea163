/*
 * Replaces the roles of one user identity. The handler loads the identity with its role, person
 * and login data, applies the requested role ids, then saves and commits the change. It then runs
 * PersonRoleMarkingService.Synchronize for the identity and its person.
 */
namespace Pelbefen.BusinessLogic.Core.UserIdentity.CommandHandlers
{
    using MediatR;
    using Pelbefen.BusinessLogic.Services.Core;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Utilities.DataQueries;
    using Pelbefen.Web.DTO.Core.UserIdentity.Commands;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    public class AssignRolesToUserIdentityCommandHandler : IRequestHandler<AssignRolesToUserIdentityCommand, bool>
    {
        private readonly DAOContext context;

        public AssignRolesToUserIdentityCommandHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<bool> Handle(AssignRolesToUserIdentityCommand request, CancellationToken cancellationToken)
        {
            // Names the related sets that are loaded alongside the identity.
            var dataQuery = new DataQuery()
            {
                With = new List<string>() { "UserIdentityRole", "Person", "UserLogin" }
            };

            var identityList = await this.context.UserIdentityRepository.GetAsync(request.UserIdentityId, dataQuery);
            // Returns false when no identity matches the id.
            if (!identityList.Data.Any())
            {
                return false;
            }

            // Only the first match is used, since GetAsync is queried by a single id.
            var identity = identityList.Data[0];

            identity.UpdateRoles(request.RoleIds);

            await this.context.UserIdentityRepository.EditAsync(identity);

            await this.context.CommitAsync();

            // Synchronize starts only after CommitAsync has completed, with the ids taken from the
            // loaded identity.
            await new PersonRoleMarkingService(this.context).Synchronize(identity.Id, identity.PersonId);

            // The handler returns true whenever the identity exists and no exception is thrown.
            return true;
        }
    }
}

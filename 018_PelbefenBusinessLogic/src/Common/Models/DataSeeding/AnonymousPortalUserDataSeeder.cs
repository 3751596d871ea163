/*
 * Creates the anonymous portal person, one user identity carrying the anonymous portal role, and a
 * database login that uses that identity as its default, then commits. The role Id is looked up by
 * SystemTypeCode.AnonymousPortalUser_Role, so the role seeder's commit must come first. The
 * login's password is set from a freshly generated Guid string.
 */
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AnonymousPortalUserDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            Person mobileAgent = new()
            {
                FirstName = "Anonymous Portal",
                LastName = "User",
                UserLogins = "anonymousportal.user",
                SystemCode = SystemPersonCode.AnonymousPortalUser
            };

            // The person is added through PersonRepositoryService rather than straight through a
            // repository.
            PersonRepositoryService srPerson = new(context, mobileAgent);
            await srPerson.AddAsync();

            Guid? idRole = await context.Roles.GetRoleIdBySystemCode(SystemTypeCode.AnonymousPortalUser_Role);

            UserIdentity mobileAgentIdentity = new()
            {
                Id = Guid.NewGuid(),
                Name = "#Default",
                Person = mobileAgent,
            };

            // Precondition: the role must exist, because Value on a null Guid? throws
            // InvalidOperationException.
            mobileAgentIdentity.UpdateRoles(new List<Guid> { idRole!.Value });

            await context.UserIdentityRepository.AddAsync(mobileAgentIdentity);

            // Username is the same string as the person's UserLogins value.
            UserLogin userLogin = new UserLogin()
            {
                ProviderName = "Database",
                Username = "anonymousportal.user",
            };
            userLogin.UserIdentity = new List<UserIdentity>() { mobileAgentIdentity };
            // The identity is linked to the login and set as its default, so the login has exactly
            // one identity.
            userLogin.DefaultUserIdentityId = mobileAgentIdentity.Id;
            userLogin.SetPassword(Guid.NewGuid().ToString());
            await context.UserLoginRepository.AddAsync(userLogin);

            await context.CommitAsync();
        }
    }
}

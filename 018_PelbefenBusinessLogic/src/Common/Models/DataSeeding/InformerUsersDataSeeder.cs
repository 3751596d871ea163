/*
 * Seeds two roles and two accounts, an administrator and an anonymous user, on the shared context
 * and commits them together at the end. Each account is built as a chain: person, then a user
 * identity that holds a role, then a database login that points to that identity. Roles are
 * created first because identities take their Ids in UpdateRoles. Identities come before logins
 * because each login names its identity's Id as the default.
 */
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class InformerUsersDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Ids are generated here rather than by the store, so UpdateRoles can reference the role
        // before anything is committed.
        Role adminRole = new Role
        {
            Id = Guid.NewGuid(),
            Name = "Administrator",
            DralaDexId = context.DralaDexId,
            SystemCode = SystemTypeCode.Admin_Role,
            IsAgentServiceDesk = true
        };

        Role userRole = new Role
        {
            Id = Guid.NewGuid(),
            Name = "Użytkownik",
            DralaDexId = context.DralaDexId,
            SystemCode = SystemTypeCode.User_Role
        };

        await context.Roles.AddAsync(adminRole);
        await context.Roles.AddAsync(userRole);

        // The anonymous person is given no Id or DralaDexId, unlike the admin person.
        Person admin = new Person { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, FirstName = "Admin", LastName = "Admin", UserLogins = "admin" };
        Person anonymousUser = new Person { FirstName = "Anonymous", LastName = "User", UserLogins = "anonymous.user" };

        // Persons go through PersonRepositoryService instead of being added to a context set
        // directly.
        await new PersonRepositoryService(context, admin).AddAsync();
        await new PersonRepositoryService(context, anonymousUser).AddAsync();

        UserIdentity adminIdentity = new UserIdentity { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, Name = "#Default", Person = admin };
        UserIdentity anonymousUserIdentity = new UserIdentity { Id = Guid.NewGuid(), Name = "#Default", Person = anonymousUser };

        // Each identity receives exactly one role: the administrator role for the admin, the user
        // role for the anonymous account.
        adminIdentity.UpdateRoles([adminRole.Id]);
        anonymousUserIdentity.UpdateRoles([userRole.Id]);

        await context.UserIdentityRepository.AddAsync(adminIdentity);
        await context.UserIdentityRepository.AddAsync(anonymousUserIdentity);

        // DefaultUserIdentityId is the Id of the single identity in the UserIdentity list.
        UserLogin login = new UserLogin { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ProviderName = "Database", Username = "admin", UserIdentity = [adminIdentity], DefaultUserIdentityId = adminIdentity.Id };
        login.SetPassword("admin");

        UserLogin anonymousUserLogin = new UserLogin
        {
            ProviderName = "Database",
            Username = "anonymous.user",
            UserIdentity = [anonymousUserIdentity],
            DefaultUserIdentityId = anonymousUserIdentity.Id
        };
        // The password is a new random Guid string on every run, so no fixed password exists for
        // this login.
        anonymousUserLogin.SetPassword(Guid.NewGuid().ToString());

        await context.UserLoginRepository.AddAsync(login);
        await context.UserLoginRepository.AddAsync(anonymousUserLogin);

        // One commit covers the roles, persons, identities and logins added above.
        await context.CommitAsync();
    }
}

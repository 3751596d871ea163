/*
 * Creates the starting roles, people, identities and database logins for an installation, plus a
 * configuration entry that holds a random password for the Windows agent account. Role names
 * follow the context's UserLanguage, while the three people (user, admin and windows.agent) are
 * always created with Polish as their language. Objects are added in dependency order: roles and
 * people first, then identities that reference a person and carry role ids, then logins that
 * reference an identity. One CommitAsync at the end follows all of these additions.
 */
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class InitialUsersDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            LanguageCode userLang = context.UserLanguage;

            string transl1 = "";
            string transl2 = "";
            string transl3 = "";

            // Only English, Polish and German set the role names. Any other language leaves all
            // three as the empty strings assigned above, since no else branch replaces them.
            if (userLang == LanguageCode.EN_US)
            {
                transl1 = "Administrator";
                transl2 = "User";
                transl3 = "Service request supervisor";
            }
            else if (userLang == LanguageCode.PL_PL)
            {
                transl1 = "Administrator";
                transl2 = "Użytkownik";
                transl3 = "Opiekun zgłoszeń serwisowych";
            }
            else if (userLang == LanguageCode.DE_DE)
            {
                transl1 = "Administrator";
                transl2 = "Benutzer";
                transl3 = "Serviceanfrage-Supervisor";
            }

            // The password is a fresh Guid string on each run. The same Value is later passed to
            // SetPassword for the windows.agent login, so this entry and that login share one
            // credential.
            Configuration windowsAgentPassword = new()
            {
                Key = "AgentDesktopPassword",
                Value = Guid.NewGuid().ToString()
            };

            await context.Configuration.AddAsync(windowsAgentPassword);

            // The admin and issue-assignee roles set IsAgentServiceDesk; the user role leaves it
            // at its default. SystemCode fixes each role's built-in kind, while Name varies with
            // the language chosen above.
            Role adminRole = new() { Id = Guid.NewGuid(), Name = transl1, DralaDexId = context.DralaDexId, SystemCode = SystemTypeCode.Admin_Role, IsAgentServiceDesk = true };
            Role userRole = new() { Id = Guid.NewGuid(), Name = transl2, DralaDexId = context.DralaDexId, SystemCode = SystemTypeCode.User_Role };
            Role assigneePersonRole = new() { Id = Guid.NewGuid(), Name = transl3, DralaDexId = context.DralaDexId, SystemCode = SystemTypeCode.IssueAssigneePerson_Role, IsAgentServiceDesk = true };

            await context.Roles.AddAsync(adminRole);
            await context.Roles.AddAsync(userRole);
            await context.Roles.AddAsync(assigneePersonRole);

            // Each person's UserLogins holds the same text as the Username of the matching
            // UserLogin created below: "user", "admin" or "windows.agent".
            Person user = new() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, FirstName = "User", LastName = "User", UserLogins = "user", Language = LanguageCode.PL_PL };
            Person admin = new() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, FirstName = "Admin", LastName = "Admin", UserLogins = "admin", Language = LanguageCode.PL_PL };
            Person windowsAgent = new() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, FirstName = "Windows", LastName = "Agent", UserLogins = "windows.agent", Language = LanguageCode.PL_PL };

            await new PersonRepositoryService(context, user).AddAsync();
            await new PersonRepositoryService(context, admin).AddAsync();
            await new PersonRepositoryService(context, windowsAgent).AddAsync();

            // Every identity is named "#Default" and linked to its person by object reference
            // rather than by id.
            UserIdentity userIdentity = new() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, Name = "#Default", Person = user };
            UserIdentity adminIdentity = new() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, Name = "#Default", Person = admin };
            UserIdentity windowsAgentIdentity = new() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, Name = "#Default", Person = windowsAgent };

            userIdentity.UpdateRoles(new List<Guid>() { userRole.Id });
            adminIdentity.UpdateRoles(new List<Guid>() { adminRole.Id });
            // The Windows agent identity gets adminRole, the same role as the admin identity, not
            // a role of its own.
            windowsAgentIdentity.UpdateRoles(new List<Guid>() { adminRole.Id });

            await context.UserIdentityRepository.AddAsync(userIdentity);
            await context.UserIdentityRepository.AddAsync(adminIdentity);
            await context.UserIdentityRepository.AddAsync(windowsAgentIdentity);

            // Each login lists exactly one identity and sets that identity's Id as its default, so
            // the default always points into its own UserIdentity list.
            UserLogin userLogin = new() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ProviderName = "Database", Username = "user" };
            userLogin.UserIdentity = new List<UserIdentity>() { userIdentity };
            userLogin.DefaultUserIdentityId = userIdentity.Id;
            userLogin.SetPassword("user");

            UserLogin adminLogin = new() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ProviderName = "Database", Username = "admin" };
            adminLogin.UserIdentity = new List<UserIdentity>() { adminIdentity };
            adminLogin.DefaultUserIdentityId = adminIdentity.Id;
            adminLogin.SetPassword("admin");

            UserLogin windowsAgentLogin = new() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ProviderName = "Database", Username = "windows.agent" };
            windowsAgentLogin.UserIdentity = new List<UserIdentity>() { windowsAgentIdentity };
            windowsAgentLogin.DefaultUserIdentityId = windowsAgentIdentity.Id;
            windowsAgentLogin.SetPassword(windowsAgentPassword.Value);

            await context.UserLoginRepository.AddAsync(userLogin);
            await context.UserLoginRepository.AddAsync(adminLogin);
            await context.UserLoginRepository.AddAsync(windowsAgentLogin);

            // This is the method's only commit, made after every addition above.
            await context.CommitAsync();
        }
    }
}

/*
 * Creates an anonymous user account and a matching anonymous ticket category. The steps run in
 * order with a commit after each: a person, an identity holding the role found by the User_Role
 * system code, a database login that uses that identity as its default, and an issue category
 * built on the Incident issue type with system code AnonymousIncident. A failure in a later step
 * leaves the earlier commits in place.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AnonymousIssueCategoryAndAnonymousUserDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var mobileAgent = new Person()
            {
                FirstName = "Anonymous",
                LastName = "User",
                UserLogins = "anonymous.user",
            };

            var personRepositoryService = new Pelbefen.BusinessLogic.Services.Core.PersonRepositoryService(context, mobileAgent);
            await personRepositoryService.AddAsync();
            await context.CommitAsync();

            var roleId = await context.Roles.GetRoleIdBySystemCode(SystemTypeCode.User_Role);

            var mobileAgentIdentity = new UserIdentity()
            {
                Id = Guid.NewGuid(),
                Name = "#Default",
            };
            mobileAgentIdentity.Person = mobileAgent;
            // roleId!.Value throws InvalidOperationException when no role has that system code,
            // before any identity is added.
            mobileAgentIdentity.UpdateRoles(new List<Guid>() { roleId!.Value });

            await context.UserIdentityRepository.AddAsync(mobileAgentIdentity);
            await context.CommitAsync();

            var userLogin = new UserLogin()
            {
                ProviderName = "Database",
                Username = "anonymous.user",
            };
            userLogin.UserIdentity = new List<UserIdentity>() { mobileAgentIdentity };
            userLogin.DefaultUserIdentityId = mobileAgentIdentity.Id;
            // The password is a fresh random GUID string that this code does not keep anywhere, so
            // no one can obtain it from here.
            userLogin.SetPassword(Guid.NewGuid().ToString());
            await context.UserLoginRepository.AddAsync(userLogin);
            await context.CommitAsync();

            // The Id is chosen up front because both translation keys embed it, as in
            // IssueCategory_{catId}_Name.
            var catId = Guid.NewGuid();
            // Only the first Incident issue type is used; if there is none, templateIssueType!.Id
            // throws NullReferenceException.
            var templateIssueType = (await context.IssueTypeRepository.GetBySystemTypeCode(IssueTypeCode.Incident)).Data?.FirstOrDefault();
            var cat = new IssueCategory()
            {
                Id = catId,
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem($"IssueCategory_{catId}_Name", "Anonymous ticket", "Zgłoszenie anonimowe", "Anonymes Problem", "Ticket anónimo"),
                FullPathName = Translation.CreateSystem($"IssueCategory_{catId}_FullPathName", "Anonymous ticket", "Zgłoszenie anonimowe", "Anonymes Problem", "Ticket anónimo"),
                Icon = "fad fa-user-secret",
                IssueTypeId = templateIssueType!.Id,
                SystemCategoryCode = SystemCategoryCode.AnonymousIncident
            };
            await context.IssueCategoryRepository.AddAsync(cat);
            await context.CommitAsync();
        }
    }
}

/*
 * Backfills last-login dates from the logon audit in two passes. The first pass writes each
 * person's latest login from audit data grouped by person. The second builds a map from domain
 * name to id out of the domain controllers. It then writes each user login's latest date,
 * resolving "domain/login" keys through that map and writing plain keys without a domain.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonUserLoginLastLoginDateUpdateDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var groupedPersonLastLoginDateResult = await context.AuditLogonRepository.GetGroupedPersonLastLoginDate();
            foreach (var personLastLogin in groupedPersonLastLoginDateResult)
            {
                // Key is nullable and read with !.Value, so a group with a null key throws
                // InvalidOperationException.
                await context.PersonDAORepository.SetLastLogin(personLastLogin.Key!.Value, personLastLogin.Value);
            }

            var domainControllerResult = await context.DomainControllerRepository.GetAllAsync();
            var domainDictionary = new Dictionary<string, Guid>();
            foreach (var domainController in domainControllerResult.Data)
            {
                // The check keeps the first controller for each name, since Add would throw on a
                // duplicate key. The default string comparer makes the lookup case-sensitive.
                if (!domainDictionary.ContainsKey(domainController.Name))
                {
                    domainDictionary.Add(domainController.Name, domainController.Id);
                }
            }

            var groupedLoginLastLoginDateResult = await context.AuditLogonRepository.GetGroupedUserNameLastLoginDate();

            foreach (var loginLastLogin in groupedLoginLastLoginDateResult)
            {
                // Example: "CORP/jsmith" splits into domain "CORP" and login "jsmith". With more
                // slashes, as in "a/b/c", only "a" and "b" are used. A key whose domain is not in
                // the map is skipped.
                if (loginLastLogin.Key.Contains(@"/"))
                {
                    var domainName = loginLastLogin.Key.Split(@"/")[0];
                    var loginPlain = loginLastLogin.Key.Split(@"/")[1];
                    if (domainDictionary.TryGetValue(domainName, out var domainId))
                    {
                        await context.UserLoginRepository.SetLastLogin(loginPlain, domainId, loginLastLogin.Value);
                    }
                }
                else
                {
                    // Keys with no slash use the SetLastLogin overload that takes no domain id.
                    await context.UserLoginRepository.SetLastLogin(loginLastLogin.Key, loginLastLogin.Value);
                }
            }
        }
    }
}

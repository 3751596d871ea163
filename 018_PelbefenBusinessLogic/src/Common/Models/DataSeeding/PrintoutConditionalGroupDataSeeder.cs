/*
 * Adds an access level that grants access to any printout, under the data access group linked to
 * the user-is-agent conditional group. The conditional group is found first and then its first
 * data access group, and the level is saved only if both are found.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PrintoutConditionalGroupDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Languages other than English, Polish and German, Spanish included, get an empty
            // name.
            var transl1 = context.UserLanguage switch
            {
                LanguageCode.EN_US => "All printouts",
                LanguageCode.PL_PL => "Wszystkie wydruki",
                LanguageCode.DE_DE => "Alle Drucke",
                _ => "",
            };

            // Find the conditional group
            var userIsAgentGroup = (await context.UserConditionalGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalGroup_UserIsAgent)).Data?.FirstOrDefault();
            // The Data?. access lets a null result count as not found, and in either lookup that
            // case ends the method with nothing added or committed.
            if (userIsAgentGroup != null)
            {
                // Find the conditional data access group
                var accessGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllWithDataAccessGroup(new DataQuery(), userIsAgentGroup.Id)).Data?.FirstOrDefault();
                if (accessGroup != null)
                {
                    // Create the access level
                    var accessLevel = new UserConditionalDataAccessLevel()
                    {
                        Name = transl1,
                        AccessLevelType = DataAccessLevelType.PrintoutDataAccessLevel,
                        AccessDenied = "",
                        UserConditionalDataAccessGroupId = accessGroup.Id,
                        AccessGranted = JsonConvert.SerializeObject(new PrintoutDataAccessLevelParams { AnyPrintout = true })
                    };

                    // AccessGranted holds the serialized params with AnyPrintout set, and
                    // AccessDenied is left empty.
                    await context.UserConditionalDataAccessLevelRepository.AddAsync(accessLevel);
                    await context.CommitAsync();
                }
            }
        }
    }
}

/*
 * Seeds two conditional data-access groups for the context's user language (EN_US, PL_PL or
 * DE_DE), one linked to the agent conditional group and one to the non-agent conditional group,
 * and gives each group one contact access level. SeedDataAsync picks the localized group names and
 * calls SeedAccessLevels twice, passing the conditional group's system code and an agent flag.
 * SeedAccessLevels reuses a group found by name, or creates one linked to the conditional group
 * found by system code. It then adds one access level whose JSON grant allows any contact for
 * agents and only own-organization contacts otherwise, and commits.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ContactDataAccessLevelDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The language only selects the localized group names; for any language other than the
            // three handled here, no group or level is seeded.
            var language = context.UserLanguage;

            if (language == LanguageCode.EN_US)
            {
                // The agent call comes first and the non-agent call second, and each call commits
                // on its own, so the first group is saved even if the second call fails.
                await SeedAccessLevels(context, "The default access level for the agent", SystemTypeCode.UserConditionalGroup_UserIsAgent, true);
                await SeedAccessLevels(context, "Default Access Level for Non Agent (Read Only)", SystemTypeCode.UserConditionalGroup_UserIsNotAgent, false);
            }
            else if (language == LanguageCode.PL_PL)
            {
                await SeedAccessLevels(context, "Domyślny poziom dostępu dla agenta", SystemTypeCode.UserConditionalGroup_UserIsAgent, true);
                await SeedAccessLevels(context, "Domyślny poziom dostępu dla nie agenta (Tylko odczyt)", SystemTypeCode.UserConditionalGroup_UserIsNotAgent, false);
            }
            else if (language == LanguageCode.DE_DE)
            {
                await SeedAccessLevels(context, "Die Standardzugriffsebene für den Agenten", SystemTypeCode.UserConditionalGroup_UserIsAgent, true);
                await SeedAccessLevels(context, "Standardzugriffsebene für Nicht-Agenten (schreibgeschützt)", SystemTypeCode.UserConditionalGroup_UserIsNotAgent, false);
            }
        }

        /// <summary>
        /// An existing group with this name is reused. The access level is added without looking
        /// for one already attached, so each call that finds or creates a group adds one more level
        /// row.
        /// </summary>
        public async Task SeedAccessLevels(DAOContext context, string condDataAccessGroupName, Guid condGroupSystemCode, bool isAgent)
        {
            var userLanguage = context.UserLanguage;
            var EN = LanguageCode.EN_US;
            var PL = LanguageCode.PL_PL;
            var DE = LanguageCode.DE_DE;
            // Takes the first group returned for the name. If Data is null or empty, group is null
            // and a new group is attempted below.
            var group = (await context.UserConditionalDataAccessGroupRepository
                .GetAllWithName(new DataQuery(), condDataAccessGroupName))
                .Data
                ?.FirstOrDefault();

            if (group == null)
            {
                var condGroup = (await context.UserConditionalGroupRepository
                    .GetBySystemCode(new DataQuery(), condGroupSystemCode))
                    .Data
                    ?.FirstOrDefault();

                // When no conditional group carries the given system code, no group is created.
                // Group stays null, so none of the language branches below add a level, and
                // nothing is committed.
                if (condGroup != null)
                {
                    // The group itself gets AccessLevel.None; the contact rights come from the
                    // level row added below.
                    group = new UserConditionalDataAccessGroup
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Name = condDataAccessGroupName,
                        UserConditionalGroupId = condGroup.Id,
                        AccessLevel = AccessLevel.None
                    };

                    // The new group is only added to the context here; the CommitAsync inside the
                    // matching language branch saves it together with its level.
                    await context.UserConditionalDataAccessGroupRepository.AddAsync(group);
                }
            }

            // The three branches differ only in the localized level name; the grant and link are
            // built the same way in each.
            if (userLanguage == EN)
            {
                if (group != null)
                {
                    var models = new List<UserConditionalDataAccessLevel>
                    {
                        new UserConditionalDataAccessLevel
                        {
                            // For isAgent true the level is named "All contacts" with AnyContact
                            // true and MyOrganizationContacts false. For false it is named
                            // "Contacts from my organization" with the flags reversed, so exactly
                            // one flag is set.
                            Name = isAgent
                                ? "All contacts"
                                : "Contacts from my organization",
                            AccessLevelType = DataAccessLevelType.ContactDataAccessLevel,
                            AccessDenied = "",
                            AccessGranted = JsonConvert.SerializeObject(new ContactDataAccessLevelParams
                            {
                                AnyContact = isAgent,
                                MyOrganizationContacts = !isAgent
                            }),
                            UserConditionalDataAccessGroupId = group.Id
                        }
                    };

                    foreach (var model in models)
                    {
                        await context.UserConditionalDataAccessLevelRepository.AddAsync(model);
                    }

                    // One commit persists the group, if it was created above, together with its
                    // access level.
                    await context.CommitAsync();
                }

            }

            else if (userLanguage == PL)
            {
                if (group != null)
                {
                    var models = new List<UserConditionalDataAccessLevel>
                {
                    new UserConditionalDataAccessLevel
                    {
                        Name = isAgent
                            ? "Wszystkie kontakty"
                            : "Kontakty z mojej organizacji",
                        AccessLevelType = DataAccessLevelType.ContactDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = JsonConvert.SerializeObject(new ContactDataAccessLevelParams
                        {
                            AnyContact = isAgent,
                            MyOrganizationContacts = !isAgent
                        }),
                        UserConditionalDataAccessGroupId = group.Id
                    }
                };

                    foreach (var model in models)
                    {
                        await context.UserConditionalDataAccessLevelRepository.AddAsync(model);
                    }

                    await context.CommitAsync();
                }
            }

            else if (userLanguage == DE)
            {
                if (group != null)
                {
                    var models = new List<UserConditionalDataAccessLevel>
                {
                    new UserConditionalDataAccessLevel
                    {
                        Name = isAgent
                            ? "Alle Kontakte"
                            : "Kontakte meiner Organisation",
                        AccessLevelType = DataAccessLevelType.ContactDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = JsonConvert.SerializeObject(new ContactDataAccessLevelParams
                        {
                            AnyContact = isAgent,
                            MyOrganizationContacts = !isAgent
                        }),
                        UserConditionalDataAccessGroupId = group.Id
                    }
                };

                    foreach (var model in models)
                    {
                        await context.UserConditionalDataAccessLevelRepository.AddAsync(model);
                    }

                    await context.CommitAsync();
                }
            }
        }
    }
}

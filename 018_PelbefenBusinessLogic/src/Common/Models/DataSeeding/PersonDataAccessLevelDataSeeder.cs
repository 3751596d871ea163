/*
 * Sets up default person data access for agents and non-agents. For each side it finds or creates
 * a user conditional group by system type code, finds or creates a data access group that is
 * linked to that group and matched by its translated name, and then adds an "all persons" access
 * level of the person-with-organization type that grants any organization. The agent side gets
 * Write and the non-agent side gets None. New entities are linked through Ids assigned with
 * Guid.NewGuid before anything is saved, and one commit at the end stores them all.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonDataAccessLevelDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            #region Arguments

            var language = context.UserLanguage;

            // Only English, Polish and German set these texts; any other language leaves each one
            // at its initial value, and that value then becomes the names written below.
            var transl1 = "";
            var transl2 = "";
            var transl3 = "";
            var transl4 = "";
            var transl5 = "";
            var transl6 = "";
            var transl7 = "";

            if (language == LanguageCode.EN_US)
            {
                transl1 = "Default dynamic agent group";
                transl2 = "The default access level for the agent";
                transl3 = "Default dynamic group no agents";
                transl4 = "Default Access Level for Non Agent (Read Only)";
                transl5 = "The user is an agent";
                transl6 = "The user is not an agent";
                transl7 = "All persons";
            }
            else if (language == LanguageCode.PL_PL)
            {
                transl1 = "Domyślna dynamiczna grupa agentów";
                transl2 = "Domyślny poziom dostępu dla agenta";
                transl3 = "Domyślna dynamiczna grupa nie agentów";
                transl4 = "Domyślny poziom dostępu dla nie agenta (Tylko odczyt)";
                transl5 = "Użytkownik jest agentem";
                transl6 = "Użytkownik nie jest agentem";
                transl7 = "Wszystkie osoby";
            }
            else if (language == LanguageCode.DE_DE)
            {
                transl1 = "Standardmäßige dynamische Agentengruppe";
                transl2 = "Die Standardzugriffsebene für den Agenten";
                transl3 = "Standardmäßige dynamische Gruppe, keine Agenten";
                transl4 = "Standardzugriffsebene für Nicht-Agenten (schreibgeschützt)";
                transl5 = "Der Benutzer ist ein Agent";
                transl6 = "Der Benutzer ist kein Agent";
                transl7 = "Alle Personen";
            }

            // A fresh DataQuery is passed to the lookup, and the first match, if there is one, is
            // reused as the agent group.
            var agent_query = await context.UserConditionalGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalGroup_UserIsAgent);

            // When Data is null the null-conditional operator makes agentGroup null, so the group
            // is created.
            var agentGroup = agent_query.Data?.FirstOrDefault();

            if (agentGroup == null)
            {
                // The new group holds a single condition, so CheckMode.All means membership
                // depends on that one condition holding.
                agentGroup = new UserConditionalGroup
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    CheckMode = UserConditionalGroupCheckMode.All,
                    Module = MHModule.None,
                    Name = transl1,
                    SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsAgent,
                    ConditionDefinitions = new List<UserConditionDefinition>
                    {
                        new()
                        {
                            // The condition compares User.IsAgent using the IS operator against
                            // UserIsAgentConditionParams serialized to JSON with Json.NET; the
                            // value true selects agents.
                            Name = transl5,
                            LeftOperandValue = "User.IsAgent",
                            Operator = "IS",
                            RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams
                            {
                                UserIsAgent = true
                            })
                        }
                    }
                };

                // The group is only added to the context here and is saved at the final commit,
                // while the access group below already refers to agentGroup.Id.
                await context.UserConditionalGroupRepository.AddAsync(agentGroup);
            }

            if (agentGroup != null)
            {
                // The access group is matched by its translated name, so a group saved under
                // another language's text is not found and a new one is created.
                var agent_access_group_query = await context.UserConditionalDataAccessGroupRepository.GetAllWithName(new DataQuery(), transl2);

                var group = agent_access_group_query.Data?.FirstOrDefault();

                if (group == null)
                {
                    group = new UserConditionalDataAccessGroup()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Name = transl2,
                        UserConditionalGroupId = agentGroup.Id,
                        AccessLevel = AccessLevel.Write
                    };

                    await context.UserConditionalDataAccessGroupRepository.AddAsync(group);
                }

                // This access level is added on every run without a lookup;
                // PersonDataAccessLevelReaplyDataSeeder calls this method only when no level of
                // this type exists. AnyOrganization set to true and serialized into AccessGranted
                // gives all persons regardless of organization, and AccessDenied is left empty.
                var accessLevel = new UserConditionalDataAccessLevel()
                {
                    Name = transl7,
                    AccessLevelType = DataAccessLevelType.PersonWithOrganizationDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = JsonConvert.SerializeObject(new PersonWithOrganizationDataAccessLevelParams
                    {
                        AnyOrganization = true
                    }),

                    UserConditionalDataAccessGroupId = group.Id
                };

                await context.UserConditionalDataAccessLevelRepository.AddAsync(accessLevel);
            }

            // The non-agent side repeats the agent steps, with the condition value false and an
            // access group at AccessLevel.None.
            var nonAgent_query = await context.UserConditionalGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalGroup_UserIsNotAgent);

            var nonAgentGroup = nonAgent_query.Data.FirstOrDefault();

            if (nonAgentGroup == null)
            {
                nonAgentGroup = new UserConditionalGroup
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    CheckMode = UserConditionalGroupCheckMode.All,
                    Module = MHModule.None,
                    Name = transl3,
                    SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsNotAgent,
                    ConditionDefinitions = new List<UserConditionDefinition>
                    {
                        new()
                        {
                            Name = transl6,
                            LeftOperandValue = "User.IsAgent",
                            Operator = "IS",
                            RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams
                            {
                                UserIsAgent = false
                            })
                        }
                    }
                };

                await context.UserConditionalGroupRepository.AddAsync(nonAgentGroup);
            }


            if (nonAgentGroup != null)
            {
                var agent_access_group_query = await context.UserConditionalDataAccessGroupRepository.GetAllWithName(new DataQuery(), transl4);

                var group = agent_access_group_query.Data?.FirstOrDefault();

                if (group == null)
                {
                    // The non-agent group gets AccessLevel.None while the agent group gets
                    // Write. Both access levels below still list AnyOrganization in
                    // AccessGranted.
                    group = new UserConditionalDataAccessGroup()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Name = transl4,
                        UserConditionalGroupId = nonAgentGroup.Id,
                        AccessLevel = AccessLevel.None
                    };

                    await context.UserConditionalDataAccessGroupRepository.AddAsync(group);
                }

                // This is the same "all persons" level as on the agent side, attached here to the
                // non-agent access group.
                var accessLevel = new UserConditionalDataAccessLevel()
                {
                    Name = transl7,
                    AccessLevelType = DataAccessLevelType.PersonWithOrganizationDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = JsonConvert.SerializeObject(new PersonWithOrganizationDataAccessLevelParams
                    {
                        AnyOrganization = true
                    }),

                    UserConditionalDataAccessGroupId = group.Id
                };

                await context.UserConditionalDataAccessLevelRepository.AddAsync(accessLevel);
            }

            #endregion

            #region Commit
            // This single commit stores every group, condition, access group and access level
            // added above; nothing from this method is saved before it.
            await context.CommitAsync();
            #endregion
        }
    }
}

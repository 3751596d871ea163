/*
 * Seeds three conditional user groups and four data access levels for the current context. Each
 * record is either created or, if it already exists, tagged with its system type code. Display
 * names depend on the context's user language, and each record is looked up first by system code,
 * then by its localized name. The groups are resolved before the access levels because a newly
 * created level stores a group's Id. The method commits once, at the end, and stops early without
 * doing anything when no admin role is found.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Shared.Common;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Implements IDataSeeder and holds no state, so all its work happens inside SeedDataAsync and
    /// depends only on what the passed context returns.
    /// </summary>
    public class UserConditionalGroupSystemCodeDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Runs in a fixed order: resolve the admin role, build the localized names, upsert the
        /// agent, non-agent and admin groups, then upsert the four access levels and commit. A
        /// second run finds the records by system code and re-stamps their codes instead of adding
        /// new ones.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // The admin group's role condition needs this Id, and the lookup is by system code, so
            // a renamed admin role still matches.
            var adminRoleId = await context.Roles.GetRoleIdBySystemCode(SystemTypeCode.Admin_Role);
            if (!adminRoleId.HasValue)
            {
                // Without an admin role nothing is looked up, created or committed, not even the
                // agent and non-agent groups that do not need the role.
                return;
            }

            // Each name switch picks Polish or German text for those two languages and English for
            // any other value; for example, with DE_DE the agent condition is named "Der Benutzer
            // ist ein Agent".
            var c1Name = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Użytkownik jest agentem",
                LanguageCode.DE_DE => "Der Benutzer ist ein Agent",
                _ => "The user is an agent"
            };

            var c2Name = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Użytkownik jest administratorem",
                LanguageCode.DE_DE => "Der Benutzer ist ein Administrator",
                _ => "The user is an administrator"
            };

            var c3Name = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Użytkownik nie jest agentem",
                LanguageCode.DE_DE => "Der Benutzer ist kein Agent",
                _ => "The user is not an agent"
            };

            // Group and level names are used both as the names of new records and as the fallback
            // search key. The fallback only matches a stored name in the current language, so a
            // group seeded under PL_PL is not found by name when the language is DE_DE.
            var agentGroupName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Domyślna dynamiczna grupa agentów",
                LanguageCode.DE_DE => "Standardmäßige dynamische Agentengruppe",
                _ => "Default dynamic agent group"
            };

            var nonAgentGroupName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Domyślna dynamiczna grupa nie agentów",
                LanguageCode.DE_DE => "Standardmäßige dynamische Gruppe, keine Agenten",
                _ => "Default dynamic group no agents"
            };

            var agentAdminGroupName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Domyślna dynamiczna grupa administratorów",
                LanguageCode.DE_DE => "Standardmäßige dynamische Gruppe für Administratoren",
                _ => "Default dynamic group for administrators"
            };

            var agentReadWriteLevelName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Domyślny poziom dostępu dla agenta",
                LanguageCode.DE_DE => "Die Standardzugriffsebene für den Agenten",
                _ => "The default access level for the agent"
            };

            var adminReadWriteLevelName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Domyślny poziom dostępu dla administratora",
                LanguageCode.DE_DE => "Die Standardzugriffsebene für Administratoren",
                _ => "The default access level for administrator"
            };

            var clientReadWriteLevelName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Domyślny poziom dostępu dla nie agenta",
                LanguageCode.DE_DE => "Standardzugriffsebene für einen Nicht-Agenten",
                _ => "Default access level for a non-agent"
            };

            var clientReadOnlyLevelName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Domyślny poziom dostępu dla nie agenta (Tylko odczyt)",
                LanguageCode.DE_DE => "Standardzugriffsebene für Nicht-Agenten (schreibgeschützt)",
                _ => "Default Access Level for Non Agent (Read Only)"
            };

            // ==========================================
            // 1. AGENT USER GROUP
            // ==========================================
            var existingAgentGroup = (await context.UserConditionalGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalGroup_UserIsAgent)).Data?.FirstOrDefault() ??
                                     (await context.UserConditionalGroupRepository.GetByName(new DataQuery(), agentGroupName)).Data?.FirstOrDefault();

            // Null means neither the system code nor the localized name matched, so a full group
            // with its condition is built; otherwise the found group keeps its stored name and
            // conditions.
            if (existingAgentGroup == null)
            {
                // The new group gets a fresh Id and the context's DralaDexId; step 4 reuses this
                // Id when it creates the agent access level.
                existingAgentGroup = new UserConditionalGroup
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = agentGroupName,
                    SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsAgent,
                    ConditionDefinitions = new List<UserConditionDefinition>
                    {
                        new UserConditionDefinition
                        {
                            // The right operand stores the condition parameters as a JSON string
                            // produced by Newtonsoft, here with UserIsAgent set to true.
                            Name = c1Name,
                            LeftOperandValue = "User.IsAgent",
                            Operator = "IS",
                            RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams { UserIsAgent = true })
                        }
                    }
                };
                await context.UserConditionalGroupRepository.AddAsync(existingAgentGroup);
            }
            else
            {
                // A group that was found by name gains the system code here, so later runs find it
                // by code even after a rename; its name, conditions and DralaDexId stay as stored.
                existingAgentGroup.SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsAgent;
                await context.UserConditionalGroupRepository.EditAsync(existingAgentGroup);
            }

            // ==========================================
            // 2. NON-AGENT USER GROUP
            // ==========================================
            var existingNonAgentGroup = (await context.UserConditionalGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalGroup_UserIsNotAgent)).Data?.FirstOrDefault() ??
                                        (await context.UserConditionalGroupRepository.GetByName(new DataQuery(), nonAgentGroupName)).Data?.FirstOrDefault();

            // Same create-or-tag pattern as the agent group, keyed by the not-agent system code
            // and the localized non-agent group name.
            if (existingNonAgentGroup == null)
            {
                existingNonAgentGroup = new UserConditionalGroup
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = nonAgentGroupName,
                    SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsNotAgent,
                    ConditionDefinitions = new List<UserConditionDefinition>
                    {
                        new UserConditionDefinition
                        {
                            // Uses the "not an agent" condition name with UserIsAgent false; the
                            // left operand and operator match the agent group, and only the
                            // serialized value differs.
                            Name = c3Name,
                            LeftOperandValue = "User.IsAgent",
                            Operator = "IS",
                            RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams { UserIsAgent = false })
                        }
                    }
                };
                await context.UserConditionalGroupRepository.AddAsync(existingNonAgentGroup);
            }
            else
            {
                // Tagging an existing non-agent group leaves its conditions untouched, even if
                // they differ from the ones built above.
                existingNonAgentGroup.SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsNotAgent;
                await context.UserConditionalGroupRepository.EditAsync(existingNonAgentGroup);
            }

            // ==========================================
            // 3. AGENT AND ADMINISTRATOR USER GROUP
            // ==========================================
            var existingAgentAdminGroup = (await context.UserConditionalGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalGroup_UserIsAdmin)).Data?.FirstOrDefault() ??
                                          (await context.UserConditionalGroupRepository.GetByName(new DataQuery(), agentAdminGroupName)).Data?.FirstOrDefault();

            if (existingAgentAdminGroup == null)
            {
                // The admin group combines the agent condition, reusing c1Name, with a role
                // condition that serializes a list holding only adminRoleId.Value. That value is
                // present here because the method returned earlier when the role was missing.
                existingAgentAdminGroup = new UserConditionalGroup
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = agentAdminGroupName,
                    SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsAdmin,
                    ConditionDefinitions = new List<UserConditionDefinition>
                    {
                        new UserConditionDefinition
                        {
                            Name = c1Name,
                            LeftOperandValue = "User.IsAgent",
                            Operator = "IS",
                            RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams { UserIsAgent = true })
                        },
                        new UserConditionDefinition
                        {
                            Name = c2Name,
                            LeftOperandValue = "User.AssignedRoles.Any.Id",
                            Operator = "IN",
                            RightOperandValue = JsonConvert.SerializeObject(new UserHasRoleConditionParams { RoleIds = new List<Guid> { adminRoleId.Value } })
                        }
                    }
                };
                await context.UserConditionalGroupRepository.AddAsync(existingAgentAdminGroup);
            }
            else
            {
                // As with the other groups, an existing admin group keeps its stored conditions,
                // so its role list is not updated to the current admin role Id.
                existingAgentAdminGroup.SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsAdmin;
                await context.UserConditionalGroupRepository.EditAsync(existingAgentAdminGroup);
            }

            // ==========================================
            // 4. SEED / SYNC ACCESS LEVELS (Data Access Groups)
            // ==========================================

            var adminLevel = (await context.UserConditionalDataAccessGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite)).Data?.FirstOrDefault() ??
                             (await context.UserConditionalDataAccessGroupRepository.GetAllWithName(new DataQuery(), adminReadWriteLevelName)).Data?.FirstOrDefault();
            // Access levels are looked up by system code first and fall back to the localized name,
            // so a level renamed after tagging is still found.
            var agentLevel = (await context.UserConditionalDataAccessGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite)).Data?.FirstOrDefault() ??
                             (await context.UserConditionalDataAccessGroupRepository.GetAllWithName(new DataQuery(), agentReadWriteLevelName)).Data?.FirstOrDefault();
            // All four levels are looked up before any is added, so a level created later in this
            // run cannot affect these searches.
            var nonAgentLevel = (await context.UserConditionalDataAccessGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadWrite)).Data?.FirstOrDefault() ??
                                (await context.UserConditionalDataAccessGroupRepository.GetAllWithName(new DataQuery(), clientReadWriteLevelName)).Data?.FirstOrDefault();
            var nonAgentReadOnlyLevel = (await context.UserConditionalDataAccessGroupRepository.GetBySystemCode(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly)).Data?.FirstOrDefault() ??
                                        (await context.UserConditionalDataAccessGroupRepository.GetAllWithName(new DataQuery(), clientReadOnlyLevelName)).Data?.FirstOrDefault();


            // An existing level only gets its system code set. Its group link and access level
            // stay as stored, so they may refer to a different group than the one resolved above.
            if (adminLevel != null)
            {
                adminLevel.SystemTypeCode = SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite;
                await context.UserConditionalDataAccessGroupRepository.EditAsync(adminLevel);
            }
            else
            {
                // A new admin level links to the admin group from step 3, which is non-null here
                // because that step either found or created it.
                adminLevel = new UserConditionalDataAccessGroup
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = adminReadWriteLevelName,
                    UserConditionalGroupId = existingAgentAdminGroup.Id, // Assigned to the Agent & Admin group
                    SystemTypeCode = SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite,
                    AccessLevel = AccessLevel.Write
                };
                await context.UserConditionalDataAccessGroupRepository.AddAsync(adminLevel);
            }


            if (agentLevel != null)
            {
                agentLevel.SystemTypeCode = SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite;
                await context.UserConditionalDataAccessGroupRepository.EditAsync(agentLevel);
            }
            else
            {
                // A new agent level links to the agent group from step 1 and grants Write access.
                agentLevel = new UserConditionalDataAccessGroup
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = agentReadWriteLevelName,
                    UserConditionalGroupId = existingAgentGroup.Id,
                    SystemTypeCode = SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite,
                    AccessLevel = AccessLevel.Write
                };
                await context.UserConditionalDataAccessGroupRepository.AddAsync(agentLevel);
            }

            // Seed Non-Agent Access Level (Read Write)
            if (nonAgentLevel != null)
            {
                nonAgentLevel.SystemTypeCode = SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadWrite;
                await context.UserConditionalDataAccessGroupRepository.EditAsync(nonAgentLevel);
            }
            else
            {
                // Both non-agent levels link to the same non-agent group from step 2. They differ
                // only in name, system code and access level: Write here, and Read for the
                // read-only level below.
                nonAgentLevel = new UserConditionalDataAccessGroup
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = clientReadWriteLevelName,
                    UserConditionalGroupId = existingNonAgentGroup.Id,
                    SystemTypeCode = SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadWrite,
                    AccessLevel = AccessLevel.Write
                };
                await context.UserConditionalDataAccessGroupRepository.AddAsync(nonAgentLevel);
            }

            // Seed Non-Agent Access Level (Read ONLY)
            if (nonAgentReadOnlyLevel != null)
            {
                nonAgentReadOnlyLevel.SystemTypeCode = SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly;
                await context.UserConditionalDataAccessGroupRepository.EditAsync(nonAgentReadOnlyLevel);
            }
            else
            {
                // The read-only level uses the same group but grants AccessLevel.Read.
                nonAgentReadOnlyLevel = new UserConditionalDataAccessGroup
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = clientReadOnlyLevelName,
                    UserConditionalGroupId = existingNonAgentGroup.Id,
                    SystemTypeCode = SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly,
                    AccessLevel = AccessLevel.Read
                };
                await context.UserConditionalDataAccessGroupRepository.AddAsync(nonAgentReadOnlyLevel);
            }

            // The single commit follows all adds and edits from the group and level steps; if any
            // earlier call throws, this line is not reached.
            await context.CommitAsync();
        }
    }
}

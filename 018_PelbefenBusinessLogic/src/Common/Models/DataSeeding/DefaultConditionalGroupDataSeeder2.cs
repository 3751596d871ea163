/*
 * Seeds the default help desk access model for the context's tenant. It creates two user
 * conditional groups that split users by whether they are agents, and three conditional data
 * access groups that grant data rights to the members of those groups. SeedDataAsync first
 * resolves two asset CI type ids, then picks display texts by the context's user language. It
 * builds every entity in memory with fresh Guids, adds them through the context's repositories and
 * commits once. The data access groups reach their conditional group only through
 * UserConditionalGroupId, and each condition and rule stores its parameters as a Json.NET string.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// The class holds no fields. Every value it writes is built inside SeedDataAsync from the context
/// passed in, so instances can be reused between calls.
/// </summary>
public class DefaultConditionalGroupDataSeeder2 : IDataSeeder
{
    /// <summary>
    /// Everything comes from the context: the tenant id (DralaDexId) stamped on each entity, the
    /// user language that selects the texts, and the repositories used for lookup, insertion and
    /// commit. Nothing here looks for groups seeded earlier, so each call adds a new set of five
    /// entities, each with a newly generated Id.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Resolves the tenant's type ids for the system CI types IT system and data set. They are
        // used only in the read-only non-agent group, to limit configuration items to these two
        // types. The results are nullable, and the `!.Value` access there throws
        // InvalidOperationException when a lookup yielded no value. That happens while the
        // entities are still only in memory, so in that case nothing is added or committed.
        var ITSystemTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.ITSystem);
        var dataSetTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.DataSet);

        // Only English, Polish and German are matched below. For any other language every name and
        // rule description keeps the empty string it starts with, and all five entities are still
        // created with those empty names.
        var lang = context.UserLanguage;
        var langEn = LanguageCode.EN_US;
        var langPl = LanguageCode.PL_PL;
        var langDe = LanguageCode.DE_DE;
        // Each variable holds the display text of one seeded entity. The branches below choose the
        // texts and the object initializers further down consume them. The name variables up to
        // name16 label the agent group's levels, and name17 onward together with ruleNPLFRo label
        // the read-only non-agent group's levels.
        var dynamicGroupName = "";
        var doesntHaveAgentConditionDesc = "";
        var hasAgentConditionDesc = "";
        var agentAccessLevelName = "";
        var rule = "";
        var ruleNPLFRo = "";
        var name1 = "";
        var name2 = "";
        var name3 = "";
        var name4 = "";
        var name9 = "";
        var name10 = "";
        var name11 = "";
        var name12 = "";
        var name13 = "";
        var name14 = "";
        var name15 = "";
        var name16 = "";
        var name17 = "";
        var name18 = "";
        var name19 = "";
        var name20 = "";
        var name21 = "";
        var name22 = "";
        var name23 = "";
        
        var condDataAccGrName2 = "";
        
        var condDataAccGrName3 = "";
        
        var condDataAccGrName4 = "";
        
        var defAgentGroupName = "";
        
        // All three branches assign the same full set of variables. A further language needs its
        // own branch that assigns every one of them, or the ones it misses stay empty in the
        // seeded data.
        if (lang == langEn)
        {
            dynamicGroupName = "Default dynamic group no agents";
            doesntHaveAgentConditionDesc = "The user is not an agent";
            
            hasAgentConditionDesc = "The user is an agent";
            agentAccessLevelName = "The default access level for the agent";
            name1 = "Reports from all categories";
            name2 = "All categories of reports";
            name3 = "All reports";
            name4 = "All knowledge bases";
            name9 = "All caretaker groups";
            name10 = "Configuration items of all types";
            name11 = "Relationships of all types between configuration items";
            name12 = "Resources of all types";
            name13 = "All comment templates";
            name14 = "All documents";
            name15 = "All types of documents";
            name16 = "All types of organizations";
            
            condDataAccGrName2 = "Default access level for non-agent";
            rule = "Tickets related in the context of the author/reporter/caretaker/approver";
            
            condDataAccGrName3 = "Default Access Level for Non Agent (Read Only)";
            ruleNPLFRo = "Reports related in the context of the observer";
            name17 = "All categories of reports";
            name18 = "All knowledge bases";
            name19 = "All caretaker groups";
            name20 = "Configuration items of type 'IT system', 'Data set'";
            // Although it is named like a group name, this text labels the relation level inside
            // the read-only non-agent data access group.
            condDataAccGrName4 = "Relationships between configuration items associated with a user";
            name21 = "Documents associated with a user";
            name22 = "All types of documents";
            name23 = "All types of organizations";
            
            defAgentGroupName = "Default dynamic agent group";
        }
        else if (lang == langPl)
        {
            dynamicGroupName = "Domyślna dynamiczna grupa nie agentów";
            doesntHaveAgentConditionDesc = "Użytkownik nie jest agentem";
            
            hasAgentConditionDesc = "Użytkownik jest agentem";
            agentAccessLevelName = "Domyślny poziom dostępu dla agenta";
            name1 = "Zgłoszenia z wszystkich kategorii";
            name2 = "Wszystkie kategorie zgłoszeń";
            name3 = "Wszystkie raporty";
            name4 = "Wszystkie bazy wiedzy";
            name9 = "Wszystkie grupy opiekunów";
            name10 = "Elementy konfiguracji z wszystkich typów";
            name11 = "Relacje wszystkich typów między elementami konfiguracji";
            name12 = "Zasoby z wszystkich typów";
            name13 = "Wszystkie szablony komentarzy";
            name14 = "Wszystkie dokumenty";
            name15 = "Wszystkie typy dokumentów";
            name16 = "Wszystkie typy organizacji";
            
            condDataAccGrName2 = "Domyślny poziom dostępu dla nie agenta";
            rule = "Zgłoszenia powiązane w kontekście autora/zgłaszającego/opiekuna/akceptującego";
            
            condDataAccGrName3 = "Domyślny poziom dostępu dla nie agenta (Tylko odczyt)";
            ruleNPLFRo = "Zgłoszenia powiązane w kontekście obserwującego";
            name17 = "Wszystkie kategorie zgłoszeń";
            name18 = "Wszystkie bazy wiedzy";
            name19 = "Wszystkie grupy opiekunów";
            name20 = "Elementy konfiguracji o typie 'System informatyczny', 'Zbiór danych'";
            condDataAccGrName4 = "Relacje pomiędzy elementami konfiguracji połączonymi z użytkownikiem";
            name21 = "Dokumenty połączone z użytkownikiem";
            name22 = "Wszystkie typy dokumentów";
            name23 = "Wszystkie typy organizacji";
            
            defAgentGroupName = "Domyślna dynamiczna grupa agentów";
        }
        else if (lang == langDe)
        {
            dynamicGroupName = "Standardmäßige dynamische Gruppe, keine Agenten";
            doesntHaveAgentConditionDesc = "Der Benutzer ist kein Agent";
            hasAgentConditionDesc = "Der Benutzer ist ein Agent";
            agentAccessLevelName = "Die Standardzugriffsebene für den Agenten";
            name1 = "Meldungen aus allen Kategorien";
            name2 = "Alle Kategorien von Meldungen";
            name3 = "Alle Berichte";
            name4 = "Alle Wissensdatenbanken";
            name9 = "Alle Betreuergruppen";
            name10 = "Konfigurationselemente aller Art";
            name11 = "Beziehungen aller Art zwischen Konfigurationselementen";
            name12 = "Ressourcen aller Art";
            name13 = "Alle Kommentarvorlagen";
            name14 = "Alle Dokumente";
            name15 = "Alle Dokumentarten";
            name16 = "Alle Organisationstypen";

            condDataAccGrName2 = "Standardzugriffsebene für Nicht-Agenten";
            rule = "Im Kontext des Autors/Anmelders/Betreuers/Genehmigers verknüpfte Meldungen";
            condDataAccGrName3 = "Standardzugriffsebene für Nicht-Agenten (schreibgeschützt)";
            ruleNPLFRo = "Im Kontext des Beobachters verknüpfte Meldungen";
            name17 = "Alle Kategorien von Meldungen";
            name18 = "Alle Wissensdatenbanken";
            name19 = "Alle Betreuergruppen";
            name20 = "Konfigurationselemente vom Typ 'IT-System', 'Datensammlung'";
            condDataAccGrName4 = "Beziehungen zwischen mit einem Benutzer verknüpften Konfigurationselementen";
            name21 = "Mit einem Benutzer verknüpfte Dokumente";
            name22 = "Alle Dokumentarten";
            name23 = "Alle Organisationstypen";
            
            defAgentGroupName = "Standardmäßige dynamische Agentengruppe";
        }
        
        // Dynamic conditional groups
        
        var defaultConditionalGroupForNoAgent = new UserConditionalGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            CheckMode = UserConditionalGroupCheckMode.AtLeastOneConditionMustBeSatisfied,
            Module = MHModule.HelpDesk,
            Name = dynamicGroupName,
            SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsNotAgent,
            ConditionDefinitions = new()
            {
                new()
                {
                    // The group's single condition compares the left operand "User.IsAgent" with
                    // the "IS" operator against the JSON of UserIsAgentConditionParams with
                    // UserIsAgent false. Because the check mode asks for at least one satisfied
                    // condition and there is only one, membership rests on this condition alone.
                    // Both data access groups for non-agents point at this group's Id.
                    Name = doesntHaveAgentConditionDesc,
                    LeftOperandValue = "User.IsAgent",
                    Operator = "IS",
                    RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams()
                    {
                        UserIsAgent = false
                    })
                }
            }
        };
        
        // Mirrors the non-agent group: same check mode and module, its own system type code, and a
        // condition whose params carry UserIsAgent true. Its Id is read by the agent data access
        // group below, so this object has to be built before that one.
        var defaultConditionalGroupForAgent = new UserConditionalGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            CheckMode = UserConditionalGroupCheckMode.AtLeastOneConditionMustBeSatisfied,
            Module = MHModule.HelpDesk,
            Name = defAgentGroupName,
            SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsAgent,
            ConditionDefinitions = new()
            {
                new()
                {
                    // The condition texts are display names only. What the condition tests is
                    // carried by the operand, the operator and the serialized params.
                    Name = hasAgentConditionDesc,
                    LeftOperandValue = "User.IsAgent",
                    Operator = "IS",
                    RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams()
                    {
                        UserIsAgent = true
                    })
                }
            }
        };
        
        // Grants Write access to members of the agent group. The link is the Guid generated for
        // that group above, copied into UserConditionalGroupId rather than set as an object
        // reference. Each of its twelve levels pairs a DataAccessLevelType with a params object
        // whose Any flag is set to true instead of listing specific items. AccessDenied is an
        // empty string in every level.
        var defaultConditionalDataAccessGroupForAgent = new UserConditionalDataAccessGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = agentAccessLevelName,
            UserConditionalGroupId = defaultConditionalGroupForAgent.Id,
            AccessLevel = AccessLevel.Write,
            DataAccessLevels = new List<UserConditionalDataAccessLevel>()
            {
                new()
                {
                    // AccessGranted holds the params object serialized to a JSON string by
                    // JsonConvert. The level type and the params class are paired per entry, as
                    // here IssueWithCategoryDataAccessLevel with
                    // IssueWithCategoriesDataAccessLevelParams. Changing one side of a pair means
                    // changing the other too, so stored JSON still matches the type it is read as.
                    Name = name1,
                    AccessLevelType = DataAccessLevelType.IssueWithCategoryDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueWithCategoriesDataAccessLevelParams()
                    {
                        AnyCategory = true
                    })
                },
                new()
                {
                    Name = name2,
                    AccessLevelType = DataAccessLevelType.IssueCategoryDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueCategoryDataAccessLevelParams()
                    {
                        AnyIssueCategory = true
                    })
                },
                new()
                {
                    Name = name3,
                    AccessLevelType = DataAccessLevelType.ReportsDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ReportDataAccessLevelParams()
                    {
                        AnyReport = true
                    })
                },
                new()
                {
                    Name = name4,
                    AccessLevelType = DataAccessLevelType.KnowledgeBaseDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new KnowledgeBaseWithCategoriesDataAccessLevelParams()
                    {
                        AnyKnowledgeBase = true
                    })
                },
                new()
                {
                    Name = name9,
                    AccessLevelType = DataAccessLevelType.UserGroupDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new UserGroupDataAccessLevelParams()
                    {
                        AnyUserGroup = true
                    })
                },
                new()
                {
                    Name = name10,
                    AccessLevelType = DataAccessLevelType.ConfigurationItemWithTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemWithTypeDataAccessLevelParams()
                    {
                        AnyConfigurationItemType = true
                    })
                },
                new()
                {
                    Name = name11,
                    AccessLevelType = DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemRelationWithTypeDataAccessLevelParams()
                    {
                        AnyRelationType = true
                    })
                },
                new()
                {
                    Name = name12,
                    AccessLevelType = DataAccessLevelType.AssetWithTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new AssetWithTypeDataAccessLevelParams()
                    {
                        AnyAssetType = true
                    })
                },
                new()
                {
                    Name = name13,
                    AccessLevelType = DataAccessLevelType.IssueCommentTemplateDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueCommentTemplateDataAccessLevelParams()
                    {
                        AnyTemplate = true
                    })
                },
                new()
                {
                    Name = name14,
                    AccessLevelType = DataAccessLevelType.DocumentWithTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new DocumentWithTypeDataAccessLevelParams()
                    {
                        AnyDocumentType = true
                    })
                },
                new()
                {
                    Name = name15,
                    AccessLevelType = DataAccessLevelType.DocumentTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new DocumentTypeDataAccessLevelParams()
                    {
                        AnyDocumentType = true
                    })
                },
                new()
                {
                    Name = name16,
                    AccessLevelType = DataAccessLevelType.OrganizationTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new OrganizationTypeDataAccessLevelParams()
                    {
                        AnyOrganizationType = true
                    })
                }
            }
        };
        
                // Use the conditional groups
        
        var defaultConditionalDataAccessGroupForClientReadWrite = new UserConditionalDataAccessGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = condDataAccGrName2,
            UserConditionalGroupId = defaultConditionalGroupForNoAgent.Id,
            AccessLevel = AccessLevel.Write,
            DataAccessLevels = new List<UserConditionalDataAccessLevel>()
            {
                new()
                {
                    // Write access for non-agents, limited to issues where the user is assignee,
                    // author, reporter or acceptor. Unlike the other entries, the four flags are
                    // set on an IssueWithUserDataAccessLevel instance rather than on a Params
                    // class. The observer role is left unset here and granted as read-only in the
                    // next group.
                    Name = rule,
                    AccessLevelType = DataAccessLevelType.IssueWithUserDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueWithUserDataAccessLevel()
                    {
                        UserAsAssignee = true,
                        UserAsAuthor   = true,
                        UserAsReporter = true,
                        UserAsAcceptor = true
                    })
                }
            }
        };
        
        // A second data access group on the same non-agent conditional group, so a non-agent user
        // falls under both this Read group and the Write group above. It has nine levels. Besides
        // observed issues, they grant read access to all issue categories, knowledge bases, user
        // groups, document types and organization types. They also cover configuration items of
        // only the two types resolved at the start, and relations and documents connected to the
        // user.
        var defaultConditionalDataAccessGroupForClientReadOnly = new UserConditionalDataAccessGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            AccessLevel = AccessLevel.Read,
            Name = condDataAccGrName3,
            UserConditionalGroupId = defaultConditionalGroupForNoAgent.Id,
            DataAccessLevels = new List<UserConditionalDataAccessLevel>()
            {
                new()
                {
                    // Only UserAsObserver is set. The other role flags of
                    // IssueWithUserDataAccessLevel keep their default values, so an issue the user
                    // authored or was assigned does not match this level through those roles.
                    Name = ruleNPLFRo,
                    AccessLevelType = DataAccessLevelType.IssueWithUserDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueWithUserDataAccessLevel()
                    {
                        UserAsObserver = true,
                    })
                },
                new()
                {
                    Name = name17,
                    AccessLevelType = DataAccessLevelType.IssueCategoryDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueCategoryDataAccessLevelParams()
                    {
                        AnyIssueCategory = true
                    })
                },
                new()
                {
                    Name = name18,
                    AccessLevelType = DataAccessLevelType.KnowledgeBaseDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new KnowledgeBaseWithCategoriesDataAccessLevelParams()
                    {
                        AnyKnowledgeBase = true
                    })
                },
                new()
                {
                    Name = name19,
                    AccessLevelType = DataAccessLevelType.UserGroupDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new UserGroupDataAccessLevelParams()
                    {
                        AnyUserGroup = true
                    })
                },
                new()
                {
                    Name = name20,
                    AccessLevelType = DataAccessLevelType.ConfigurationItemWithTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemWithTypeDataAccessLevelParams()
                    {
                        AllowedConfigurationItemTypes = new List<Guid> { ITSystemTypeId!.Value, dataSetTypeId!.Value }
                    })
                },
                new()
                {
                    Name = condDataAccGrName4,
                    AccessLevelType = DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemRelationWithUserDataAccessLevelParams()
                    {
                        ConnectedToUser = true
                    })
                },
                new()
                {
                    Name = name21,
                    AccessLevelType = DataAccessLevelType.DocumentWithUserDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new DocumentWithUserDataAccessLevelParams()
                    {
                        ConnectedToUser = true
                    })
                },
                new()
                {
                    Name = name22,
                    AccessLevelType = DataAccessLevelType.DocumentTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new DocumentTypeDataAccessLevelParams()
                    {
                        AnyDocumentType = true
                    })
                },
                new()
                {
                    Name = name23,
                    AccessLevelType = DataAccessLevelType.OrganizationTypeDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new OrganizationTypeDataAccessLevelParams()
                    {
                        AnyOrganizationType = true
                    })
                }
            }
        };

        // The conditional groups are added before the data access groups whose
        // UserConditionalGroupId refers to them. The data access groups are added as agent,
        // read-only, read-write, an order that differs from the one they were built in; only the
        // ids tie them together.
        await context.UserConditionalGroupRepository.AddAsync(defaultConditionalGroupForNoAgent);
        await context.UserConditionalGroupRepository.AddAsync(defaultConditionalGroupForAgent);
        
        await context.UserConditionalDataAccessGroupRepository.AddAsync(defaultConditionalDataAccessGroupForAgent);
        await context.UserConditionalDataAccessGroupRepository.AddAsync(defaultConditionalDataAccessGroupForClientReadOnly);
        await context.UserConditionalDataAccessGroupRepository.AddAsync(defaultConditionalDataAccessGroupForClientReadWrite);

        // There is a single CommitAsync after all five AddAsync calls. If any earlier await
        // throws, execution never reaches the commit.
        await context.CommitAsync();
    }
}

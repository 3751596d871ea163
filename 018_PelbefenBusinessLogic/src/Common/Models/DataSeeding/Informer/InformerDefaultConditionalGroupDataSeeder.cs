/*
 * Seeds a tenant's default access rules: two conditional user groups that split users by whether
 * they are agents, and three data access groups that say what each side may reach. The seeder
 * reads the tenant Id and language from the passed context and picks every display text at once
 * from a language switch. It then builds all five entities in memory. The Ids are generated up
 * front so each access group can point at its user group through UserConditionalGroupId before
 * anything is stored. The groups are handed to two repositories and saved by a single commit at
 * the end.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding.Informer;
/// <summary>
/// Implements IDataSeeder and keeps no fields. Everything a run needs comes from the DAOContext
/// passed to SeedDataAsync, so one instance can serve any number of tenants as long as each call
/// gets a context already set for that tenant.
/// </summary>
public class InformerDefaultConditionalGroupDataSeeder : IDataSeeder
{
    /// <summary>
    /// Each run adds a new set of two groups and three access groups with fresh Ids. Nothing here
    /// checks for rows already seeded, so a second run for the same DralaDexId adds a second
    /// set. The context must already carry the tenant's DralaDexId and UserLanguage.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // The language only chooses which arm of the switch below supplies the display texts. It
        // has no effect on the conditions, flags or access levels that are seeded, so the rules
        // behave the same in every language and only their names differ.
        var lang = context.UserLanguage;

        // The switch yields one 28-element tuple, and the deconstruction binds its elements by
        // position, not by name. Every arm must list exactly 28 strings in the same order, or the
        // code will not compile. A string placed one slot off in a single arm would silently land
        // on the wrong rule for that language only. For example, the nineteenth element of the
        // EN_US arm, "Tickets related in the context of the author/reporter/caretaker/approver",
        // goes to userAsAuthorAndReporterDesc. That text names the one rule of the read-write
        // client group. Some pairs hold the same text in every arm, such as AlCategoryDesc and
        // AlCategoryDesc2, or KBAll and KBAll2. They are still separate variables because each
        // feeds a rule in a different access group. Any language code other than the three listed
        // falls to the discard arm, which supplies blank text for every name and description.
        var (nameGroupNoAgent, descGroupNoAgent, nameGroupAgent, descGroupAgent, nameDatalevelAgent, AlCategory, AlCategoryDesc, ReportAll, KBAll, UGAll, CIAll, CIRelAll, AssetAll, ICTemlpAll, DocAll, DocTypeAll, OrgTypeAll, nameDatalevelClientReadWrite, userAsAuthorAndReporterDesc, nameDatalevelClientReadOnly, byObserver, AlCategoryDesc2, KBAll2, UGAll2, CIRelDesc, DocDesc, DocTypeAllDesc, OrgTypeAllDesc) = lang switch
        {
            LanguageCode.EN_US => (
                "Default dynamic group no agents", "The user is not an agent",
                "Default dynamic agent group", "The user is an agent",
                "Default access level for an agent",
                "Reports from all categories", "All categories of reports",
                "All reports",
                "All knowledge bases",
                "All caretaker groups",
                "Configuration items of all types",
                "Relationships of all types between configuration items",
                "Resources of all types",
                "All comment templates",
                "All documents",
                "All types of documents",
                "All types of organizations",
                "Default access level for a non-agent",
                "Tickets related in the context of the author/reporter/caretaker/approver",
                "Default access level for a non-agent (Read only)",
                "Reports related in the context of the observer",
                "All categories of reports",
                "All knowledge bases",
                "All caretaker groups",
                "Relationships between configuration items associated with a user",
                "Documents associated with a user",
                "All types of documents",
                "All types of organizations"
                ),
            LanguageCode.PL_PL => (
                "Domyślna dynamiczna grupa nie agentów", "Użytkownik nie jest agentem",
                "Domyślna dynamiczna grupa agentów", "Użytkownik jest agentem",
                "Domyślny poziom dostępu dla agenta",
                "Zgłoszenia z wszystkich kategorii", "Wszystkie kategorie zgłoszeń",
                "Wszystkie raporty",
                "Wszystkie bazy wiedzy",
                "Wszystkie grupy opiekunów",
                "Elementy konfiguracji z wszystkich typów",
                "Relacje wszystkich typów między elementami konfiguracji",
                "Zasoby z wszystkich typów",
                "Wszystkie szablony komentarzy",
                "Wszystkie dokumenty",
                "Wszystkie typy dokumentów",
                "Wszystkie typy organizacji",
                "Domyślny poziom dostępu dla nie agenta",
                "Zgłoszenia powiązane w kontekście autora/zgłaszającego/opiekuna/akceptującego",
                "Domyślny poziom dostępu dla nie agenta (Tylko odczyt)",
                "Zgłoszenia powiązane w kontekście obserwującego",
                "Wszystkie kategorie zgłoszeń",
                "Wszystkie bazy wiedzy",
                "Wszystkie grupy opiekunów",
                "Relacje pomiędzy elementami konfiguracji połączonymi z użytkownikiem",
                "Dokumenty połączone z użytkownikiem",
                "Wszystkie typy dokumentów",
                "Wszystkie typy organizacji"
                ),
            LanguageCode.DE_DE => (
                "Standardmäßige dynamische Gruppe, keine Agenten", "Der Benutzer ist kein Agent",
                "Standardmäßige dynamische Agentengruppe", "Der Benutzer ist ein Agent",
                "Standardzugriffsebene für einen Agenten",
                "Meldungen aus allen Kategorien", "Alle Kategorien von Meldungen",
                "Alle Berichte",
                "Alle Wissensdatenbanken",
                "Alle Betreuergruppen",
                "Konfigurationselemente aller Art",
                "Beziehungen aller Art zwischen Konfigurationselementen",
                "Ressourcen aller Art",
                "Alle Kommentarvorlagen",
                "Alle Dokumente",
                "Alle Dokumentarten",
                "Alle Organisationstypen",
                "Standardzugriffsebene für einen Nicht-Agenten",
                "Im Kontext des Autors/Anmelders/Betreuers/Genehmigers verknüpfte Meldungen",
                "Standardzugriffsebene für einen Nicht-Agenten (Nur Lesen)",
                "Im Kontext des Beobachters verknüpfte Meldungen",
                "Alle Kategorien von Meldungen",
                "Alle Wissensdatenbanken",
                "Alle Betreuergruppen",
                "Beziehungen zwischen mit einem Benutzer verknüpften Konfigurationselementen",
                "Mit einem Benutzer verknüpfte Dokumente",
                "Alle Dokumentarten",
                "Alle Organisationstypen"
                ),
            _ => (
                "", "",
                "", "",
                "",
                "", "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                ""
                ),
        };

        // The Id is set here, not left to the database, because the two client access groups below
        // copy it into UserConditionalGroupId while everything is still in memory. Both user
        // groups use AlwaysCheck and the Service module. They differ only in their names, their
        // SystemTypeCode and the boolean inside their single condition.
        UserConditionalGroup defaultConditionalGroupNoAgent = new UserConditionalGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            CheckMode = UserConditionalGroupCheckMode.AlwaysCheck,
            Module = MHModule.Service,
            Name = nameGroupNoAgent,
            SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsNotAgent,
            ConditionDefinitions = new List<UserConditionDefinition>()
            {
                new UserConditionDefinition()
                {
                    // The condition takes the description string, not the group name. Its test is
                    // stored as three strings: the left operand path, the operator, and a right
                    // operand that is the JSON form of a UserIsAgentConditionParams with
                    // UserIsAgent set to false. Whatever evaluates these conditions has to read
                    // the right operand back as that same params type.
                    Name = descGroupNoAgent,
                    LeftOperandValue = "User.IsAgent",
                    Operator = "IS",
                    RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams() { UserIsAgent = false }),
                }
            }
        };
        // This mirrors the non-agent group above, with its own fresh Id and the agent system type
        // code. It is the only user group the agent access group is attached to, so its Id is what
        // ties agents to the unrestricted rules below.
        UserConditionalGroup defaultConditionalGroupForAgent = new UserConditionalGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            CheckMode = UserConditionalGroupCheckMode.AlwaysCheck,
            Module = MHModule.Service,
            Name = nameGroupAgent,
            SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsAgent,
            ConditionDefinitions = new List<UserConditionDefinition>()
            {
                new UserConditionDefinition()
                {
                    // This condition is identical to the non-agent one except that UserIsAgent is
                    // true. A user is therefore expected to match exactly one of the two groups,
                    // assuming the IsAgent flag is evaluated the same way for both.
                    Name = descGroupAgent,
                    LeftOperandValue = "User.IsAgent",
                    Operator = "IS",
                    RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams() { UserIsAgent = true }),
                }
            }
        };

        // This group is tied to the agent condition group through its Id and uses
        // AccessLevel.Write. Every rule in it sets its Any* flag, so agents are not narrowed by
        // category, base, group, type or template.
        UserConditionalDataAccessGroup defaultConditionalDataAccessGroupForAgent = new UserConditionalDataAccessGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = nameDatalevelAgent,
            UserConditionalGroupId = defaultConditionalGroupForAgent.Id,
            AccessLevel = AccessLevel.Write,
            DataAccessLevels = new List<UserConditionalDataAccessLevel>()
            {
                new UserConditionalDataAccessLevel()
                {
                    // The group carries twelve rules. Each one stores a rule type in
                    // AccessLevelType and an AccessGranted JSON built from a params class. The
                    // first two rules share IssueCategoryDataAccessLevel but serialize different
                    // params classes: AnyCategory here and AnyIssueCategory next. The two document
                    // rules further down likewise share DocumentTypeDataAccessLevel with two
                    // different params classes. Whatever reads AccessGranted therefore has to pick
                    // the params class to deserialize into by more than AccessLevelType alone.
                    Name = AlCategory,
                    AccessLevelType = DataAccessLevelType.IssueCategoryDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueWithCategoriesDataAccessLevelParams()
                    {
                        AnyCategory = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = AlCategoryDesc,
                    AccessLevelType = DataAccessLevelType.IssueCategoryDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueCategoryDataAccessLevelParams()
                    {
                        AnyIssueCategory = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = ReportAll,
                    AccessLevelType = DataAccessLevelType.ReportsDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ReportDataAccessLevelParams()
                    {
                        AnyReport = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = KBAll,
                    AccessLevelType = DataAccessLevelType.KnowledgeBaseDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new KnowledgeBaseWithCategoriesDataAccessLevelParams()
                    {
                        AnyKnowledgeBase = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = UGAll,
                    AccessLevelType = DataAccessLevelType.UserGroupDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new UserGroupDataAccessLevelParams()
                    {
                        AnyUserGroup = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = CIAll,
                    AccessLevelType = DataAccessLevelType.ConfigurationItemTypeDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemWithTypeDataAccessLevelParams()
                    {
                        AnyConfigurationItemType = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = CIRelAll,
                    AccessLevelType = DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemRelationWithTypeDataAccessLevelParams()
                    {
                        AnyRelationType = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = AssetAll,
                    AccessLevelType = DataAccessLevelType.AssetTypeDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new AssetWithTypeDataAccessLevelParams()
                    {
                        AnyAssetType = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = ICTemlpAll,
                    AccessLevelType = DataAccessLevelType.IssueCommentTemplateDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueCommentTemplateDataAccessLevelParams()
                    {
                        AnyTemplate = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = DocAll,
                    AccessLevelType = DataAccessLevelType.DocumentTypeDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new DocumentWithTypeDataAccessLevelParams()
                    {
                        AnyDocumentType = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = DocTypeAll,
                    AccessLevelType = DataAccessLevelType.DocumentTypeDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new DocumentTypeDataAccessLevelParams()
                    {
                        AnyDocumentType = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = OrgTypeAll,
                    AccessLevelType = DataAccessLevelType.OrganizationTypeDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new OrganizationTypeDataAccessLevelParams()
                    {
                        AnyOrganizationType = true,
                    })
                },
            }
        };

        // This group is tied to the non-agent group and uses AccessLevel.Write. Its single Ticket
        // rule limits it to tickets where the user is assignee, author, reporter or acceptor.
        UserConditionalDataAccessGroup defaultConditionalDataAccessGroupForClientReadWrite = new UserConditionalDataAccessGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = nameDatalevelClientReadWrite,
            UserConditionalGroupId = defaultConditionalGroupNoAgent.Id,
            AccessLevel = AccessLevel.Write,
            DataAccessLevels = new List<UserConditionalDataAccessLevel>()
            {
                new UserConditionalDataAccessLevel()
                {
                    // This is the only rule in the read-write client group. It sets four user
                    // roles on a ticket and leaves UserAsObserver unset. Observing alone is
                    // handled by the read-only group below, so an observer who holds none of these
                    // four roles gets read access there but not write access here. The payload is
                    // built from IssueWithUserDataAccessLevel directly rather than from a class
                    // named with a Params suffix, as the other rules use.
                    Name = userAsAuthorAndReporterDesc,
                    AccessLevelType = DataAccessLevelType.IssueWithUserDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueWithUserDataAccessLevel()
                    {
                        UserAsAssignee = true,
                        UserAsAuthor = true,
                        UserAsReporter = true,
                        UserAsAcceptor = true,
                    })
                },
            }
        };

        // This group is also tied to the non-agent group, but it uses AccessLevel.Read.
        // Tickets are granted only where the user is an observer. Categories, knowledge bases,
        // user groups, document types and organization types are open. Configuration item
        // relations and documents are limited to those connected to the user.
        UserConditionalDataAccessGroup defaultConditionalDataAccessGroupForClientReadOnly = new UserConditionalDataAccessGroup()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            AccessLevel = AccessLevel.Read,
            Name = nameDatalevelClientReadOnly,
            UserConditionalGroupId = defaultConditionalGroupNoAgent.Id,
            DataAccessLevels = new List<UserConditionalDataAccessLevel>()
            {
                new UserConditionalDataAccessLevel()
                {
                    // This group has eight rules. Unlike the agent group, it has no rule for
                    // reports, configuration item types, assets or comment templates. Its
                    // configuration item relation rule keeps the relation-with-type
                    // AccessLevelType but serializes
                    // ConfigurationItemRelationWithUserDataAccessLevelParams with ConnectedToUser.
                    // The document rule uses DocumentWithUserDataAccessLevel with the matching
                    // user params. These two are the only rules here that narrow the scope to the
                    // user, other than the observer ticket rule.
                    Name = byObserver,
                    AccessLevelType = DataAccessLevelType.IssueWithUserDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueWithUserDataAccessLevel()
                    {
                        UserAsObserver = true
                    })
                },

                new UserConditionalDataAccessLevel()
                {
                    Name = AlCategoryDesc2,
                    AccessLevelType = DataAccessLevelType.IssueCategoryDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new IssueCategoryDataAccessLevelParams()
                    {
                        AnyIssueCategory = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = KBAll2,
                    AccessLevelType = DataAccessLevelType.KnowledgeBaseDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new KnowledgeBaseWithCategoriesDataAccessLevelParams()
                    {
                        AnyKnowledgeBase = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = UGAll2,
                    AccessLevelType = DataAccessLevelType.UserGroupDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new UserGroupDataAccessLevelParams()
                    {
                        AnyUserGroup = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = CIRelDesc,
                    AccessLevelType = DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ConfigurationItemRelationWithUserDataAccessLevelParams()
                    {
                        ConnectedToUser = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = DocDesc,
                    AccessLevelType = DataAccessLevelType.DocumentWithUserDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new DocumentWithUserDataAccessLevelParams()
                    {
                        ConnectedToUser = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = DocTypeAllDesc,
                    AccessLevelType = DataAccessLevelType.DocumentTypeDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new DocumentTypeDataAccessLevelParams()
                    {
                        AnyDocumentType = true,
                    })
                },
                new UserConditionalDataAccessLevel()
                {
                    Name = OrgTypeAllDesc,
                    AccessLevelType = DataAccessLevelType.OrganizationTypeDataAccessLevel,
                    AccessDenied = string.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new OrganizationTypeDataAccessLevelParams()
                    {
                        AnyOrganizationType = true,
                    })
                },
            }
        };

        // The two user groups are added before the access groups that reference them. Their Ids
        // were already fixed in memory, so the references are correct whatever order the
        // repository works in. Keeping the parent rows first still matches the direction of the
        // links in case an add writes immediately.
        await context.UserConditionalGroupRepository.AddAsync(defaultConditionalGroupNoAgent);
        // The agent group needs no other group to exist first. It only has to be added before the
        // commit so that the agent access group's UserConditionalGroupId points at a row stored in
        // the same run.
        await context.UserConditionalGroupRepository.AddAsync(defaultConditionalGroupForAgent);

        // This is the agent access group, with its twelve unrestricted rules. Its rule list is set
        // through the DataAccessLevels property, so the rules go to the repository together with
        // the group rather than through a separate call. The same holds for the two client groups.
        await context.UserConditionalDataAccessGroupRepository.AddAsync(defaultConditionalDataAccessGroupForAgent);
        // The read-only client group is added before the read-write one. Nothing in this method
        // depends on that order, since both reference only the non-agent group's Id, which was
        // added above.
        await context.UserConditionalDataAccessGroupRepository.AddAsync(defaultConditionalDataAccessGroupForClientReadOnly);
        // After this call, the non-agent user group has two access groups attached, one at Read
        // and one at Write, while the agent user group has one. Any code that resolves a user's
        // access from these rows must be able to handle several access groups for the same
        // conditional group.
        await context.UserConditionalDataAccessGroupRepository.AddAsync(defaultConditionalDataAccessGroupForClientReadWrite);

        // This method commits only here, after all five adds. A failure while building the
        // entities or in any earlier add stops the method before it reaches this commit. Because
        // the summary notes that nothing checks for existing rows, each successful run that
        // reaches this line stores a complete new set.
        await context.CommitAsync();
    }
}

/*
 * Fills the HelpDesk base dictionaries: seven issue statuses, four priorities, four impacts, four
 * urgencies, four communication channels, and two predefined issue grid views, one for agents and
 * one for clients. Local factory functions build each entity with a fresh Guid, the context's
 * DralaDexId and, for the dictionaries, a system translation keyed by a type prefix plus the
 * English name. Everything is queued through the repositories and stored by a single CommitAsync
 * at the end, after the first user identity has been looked up and its Id passed to the view
 * factories.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class HelpDeskDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Each status is tied to a SystemIssueStatusCode value; the last argument sets IsClosing,
        // false for the four active statuses seeded first.
        await context.IssueStatusRepository.AddAsync(IssueStatus("New", "Nowe", "Neu", "Nuevo", "#00897b", SystemIssueStatusCode.New, false));
        await context.IssueStatusRepository.AddAsync(IssueStatus("In progress", "W realizacji", "In Bearbeitung", "En progreso", "#2a37d3", SystemIssueStatusCode.InProgress, false));
        await context.IssueStatusRepository.AddAsync(IssueStatus("On hold", "Wstrzymane", "Angehalten", "En espera", "#bfbfbf", SystemIssueStatusCode.OnHold, false));
        await context.IssueStatusRepository.AddAsync(IssueStatus("Resumed", "Wznowione", "Fortgesetzt", "Reanudado", "#3e49d0", SystemIssueStatusCode.Resumed, false));
        // Canceled, Resolved and Closed are the three statuses seeded with IsClosing true.
        await context.IssueStatusRepository.AddAsync(IssueStatus("Canceled", "Anulowane", "Abgesagt", "Cancelado", "#e8e8ec", SystemIssueStatusCode.Canceled, true));
        await context.IssueStatusRepository.AddAsync(IssueStatus("Resolved", "Rozwiązane", "Gelöst", "Resuelto", "#e8e8ec", SystemIssueStatusCode.Resolved, true));
        await context.IssueStatusRepository.AddAsync(IssueStatus("Closed", "Zamknięte", "Geschlossen", "Cerrado", "#bdcebe", SystemIssueStatusCode.Closed, true));

        // Priority weights run 2, 5, 7, 10 from Low to Critical; the same scale is used for
        // impacts and urgencies below.
        await context.IssuePriorityRepository.AddAsync(IssuePriority("Low", "Niski", "Niedrig", "Bajo", 2, "#bdcebe"));
        await context.IssuePriorityRepository.AddAsync(IssuePriority("Medium", "Średni", "Mittel", "Medio", 5, "#00897b"));
        await context.IssuePriorityRepository.AddAsync(IssuePriority("High", "Wysoki", "Hoch", "Alto", 7, "#ffbd5a"));
        await context.IssuePriorityRepository.AddAsync(IssuePriority("Critical", "Krytyczny", "Kritisch", "Alto", 10, "#f1566a"));

        // All four impacts share the color #ffffff, while priorities and urgencies get distinct
        // colors per level.
        await context.IssueImpactRepository.AddAsync(IssueImpact("Single user", "Na pracownika", "Einzelnutzer", "Usuario individual", 2, "#ffffff"));
        await context.IssueImpactRepository.AddAsync(IssueImpact("Group of users", "Na grupę użytkowników", "Benutzergruppe", "Grupo de usuarios", 5, "#ffffff"));
        await context.IssueImpactRepository.AddAsync(IssueImpact("Entire department", "Na cały oddział", "Ganze Abteilung", "Todo el departamento", 7, "#ffffff"));
        await context.IssueImpactRepository.AddAsync(IssueImpact("Whole organization", "Na całą organizacje", "Ganze Organisation", "Toda la organización", 10, "#ffffff"));

        // Urgency names overlap with priority names, but translation keys stay distinct through
        // the type prefix: Low becomes IssueUrgency_Low here and IssuePriority_Low above.
        await context.IssueUrgencyRepository.AddAsync(IssueUrgency("Low", "Niska", "Niedrig", "Bajo", 2, "#bdcebe"));
        await context.IssueUrgencyRepository.AddAsync(IssueUrgency("Medium", "Średnia", "Mittel", "Medio", 5, "#00897b"));
        await context.IssueUrgencyRepository.AddAsync(IssueUrgency("High", "Wysoka", "Hoch", "Alto", 7, "#ffbd5a"));
        await context.IssueUrgencyRepository.AddAsync(IssueUrgency("Critical", "Krytyczna", "Kritisch", "Alto", 10, "#f1566a"));

        // Phone and Email map to their matching CommunicationChannelCode values, and Portal maps
        // to the System code.
        await context.CommunicationChanelRepository.AddAsync(CommunicationChannel("Phone", "Telefon", "Telefon", "Teléfono", CommunicationChannelCode.Phone));
        await context.CommunicationChanelRepository.AddAsync(CommunicationChannel("Email", "E-mail", "Email", "Correo electrónico", CommunicationChannelCode.Email));
        await context.CommunicationChanelRepository.AddAsync(CommunicationChannel("Portal", "Portal", "Portal", "Portal", CommunicationChannelCode.System));
        // Personally is seeded with a null SystemCode, so no system channel code is attached to
        // it.
        await context.CommunicationChanelRepository.AddAsync(CommunicationChannel("Personally", "Osobiście", "Persönlich", "Personalmente", null));

        // Loads all user identities; only the first one's Id is taken.
        var userIdentity = await context.UserIdentityRepository.GetAllAsync();
        // The seeder expects at least one user identity to exist; with none, FirstOrDefault
        // returns null and reading Id throws.
        var userIdentityId = userIdentity.Data.FirstOrDefault().Id;

        // Agent grid view first, then the client grid view; both are stored as predefined
        // templates whose UserIdentityId is set to null.
        await context.UIViewDefinition.AddAsync(UIViewDefinition(userIdentityId));
        await context.UIViewDefinition.AddAsync(UIViewDefinitionForClient(userIdentityId));

        // One commit stores every status, priority, impact, urgency, channel and view queued
        // above, together with the views' child configuration and filter rows.
        await context.CommitAsync();

        #region Helpdesk base data 

        // Builds a status whose translation key is IssueStatus_ plus the English name with spaces
        // replaced by underscores, e.g. In progress gives IssueStatus_In_progress; isClosing
        // defaults to false but every call above passes it explicitly.
        IssueStatus IssueStatus(string nameEn, string namePl, string nameDe, string nameEs, string color, Guid? systemCode, bool isClosing = false)
        {
            return new IssueStatus()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem(
                    key: "IssueStatus_" + nameEn.Replace(" ", "_"),
                    nameEn,
                    namePl,
                    nameDe,
                    nameEs
                ),
                Color = color,
                IsClosing = isClosing,
                SystemStatusCode = systemCode
            };
        }

        // Same pattern as IssueStatus with key prefix IssuePriority_, plus a numeric Weight and a
        // hex color string; Critical gives IssuePriority_Critical.
        IssuePriority IssuePriority(string nameEn, string namePl, string nameDe, string nameEs, int weight, string color)
        {
            return new IssuePriority()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem(
                    key: "IssuePriority_" + nameEn.Replace(" ", "_"),
                    nameEn,
                    namePl,
                    nameDe,
                    nameEs
                ),
                Weight = weight,
                Color = color
            };
        }

        // Key prefix IssueImpact_; Whole organization becomes IssueImpact_Whole_organization.
        IssueImpact IssueImpact(string nameEn, string namePl, string nameDe, string nameEs, int weight, string color)
        {
            return new IssueImpact()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem(
                    key: "IssueImpact_" + nameEn.Replace(" ", "_"),
                    nameEn,
                    namePl,
                    nameDe,
                    nameEs
                ),
                Weight = weight,
                Color = color
            };
        }

        // Key prefix IssueUrgency_, otherwise identical in shape to the priority factory.
        IssueUrgency IssueUrgency(string nameEn, string namePl, string nameDe, string nameEs, int weight, string color)
        {
            return new IssueUrgency()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem(
                    key: "IssueUrgency_" + nameEn.Replace(" ", "_"),
                    nameEn,
                    namePl,
                    nameDe,
                    nameEs
                ),
                Weight = weight,
                Color = color
            };
        }

        // Key prefix CommunicationChannel_; systemCode may be null, as for Personally.
        CommunicationChannel CommunicationChannel(string nameEn, string namePl, string nameDe, string nameEs, Guid? systemCode)
        {
            return new CommunicationChannel()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem(
                    key: "CommunicationChannel_" + nameEn.Replace(" ", "_"),
                    nameEn,
                    namePl,
                    nameDe,
                    nameEs
                ),
                SystemCode = systemCode,
            };
        }

        // Builds the default agent view: IsDefault and IsAgent true, IsUser false, with one
        // GridIssues configuration holding BaseUIViewData.UIViewConfigurationAgent and one
        // IssueDataFilter row; DefaultCode is a fresh Guid on each run.
        UIViewDefinition UIViewDefinition(Guid userIdentityId)
        {
            return new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IsDefault = true,
                IsUserDefined = false,
                IsAgent = true,
                IsUser = false,
                Name = "Default view template",
                UIConfigurations = new List<UIConfiguration>
                {
                    new()
                    {
                        // Child configuration rows get their own Ids and the same DralaDexId
                        // as the parent view.
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "GridIssues",
                        Value = BaseUIViewData.UIViewConfigurationAgent
                    }
                },
                UIViewDataFilters = new List<UIViewDataFilter>
                {
                    new()
                    {
                        // The filter value comes from BaseUIViewData.UIViewDataFilter, the same
                        // constant the client view uses.
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "IssueDataFilter",
                        Value = BaseUIViewData.UIViewDataFilter
                    }
                },
                UserIdentityId = null,
                ViewCode = "GridIssues",
                ViewType = UIViewType.Grid,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
            };
        }

        // Client counterpart of the agent view: IsDefault false, IsUser true, and the GridIssues
        // configuration uses UIViewConfigurationClient instead of the agent layout.
        UIViewDefinition UIViewDefinitionForClient(Guid userIdentityId)
        {
            return new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IsDefault = false,
                IsUserDefined = false,
                IsAgent = false,
                IsUser = true,
                Name = "Default client view template",
                UIConfigurations = new List<UIConfiguration>
                {
                    new()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "GridIssues",
                        Value = BaseUIViewData.UIViewConfigurationClient
                    }
                },
                UIViewDataFilters = new List<UIViewDataFilter>
                {
                    new()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "IssueDataFilter",
                        Value = BaseUIViewData.UIViewDataFilter
                    }
                },
                UserIdentityId = null,
                ViewCode = "GridIssues",
                ViewType = UIViewType.Grid,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
            };
        }

        #endregion
    }
}

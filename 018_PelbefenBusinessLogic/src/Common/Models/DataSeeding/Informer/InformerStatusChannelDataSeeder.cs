/*
 * Queues every entity on the repositories of the shared context and saves them all with one commit
 * at the end. Local helper functions build each entity with a new Guid, the context's DralaDexId
 * and a system translation whose key comes from the English name. The Polish and German names are
 * stored as the other two translations.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding.Informer;

/// <summary>
/// Seeds the default issue statuses, issue priorities and the portal communication channel for the
/// current DralaDexId. Nothing is checked for existence first, so running it twice adds a
/// second set of rows.
/// </summary>
public class InformerStatusChannelDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Statuses are added in this order. Each passes a SystemIssueStatusCode so that code can
        // find the seeded row by its system status code.
        await context.IssueStatusRepository.AddAsync(CreateIssueStatus(
                "New", "Nowe", "Neu", "#00897b", SystemIssueStatusCode.New));

            await context.IssueStatusRepository.AddAsync(CreateIssueStatus(
                "In progress", "W realizacji", "In Bearbeitung", "#2a37d3", SystemIssueStatusCode.InProgress));

            await context.IssueStatusRepository.AddAsync(CreateIssueStatus(
                "On hold", "Wstrzymane", "Angehalten", "#bfbfbf", SystemIssueStatusCode.OnHold));
            await context.IssueStatusRepository.AddAsync(CreateIssueStatus(
                "Resumed", "Wznowione", "Fortgesetzt", "#3e49d0", SystemIssueStatusCode.Resumed));

            // Only Canceled and Resolved pass isClosing as true. Closed and all other statuses use
            // the default false.
            await context.IssueStatusRepository.AddAsync(CreateIssueStatus(
                "Canceled", "Anulowane", "Abgesagt", "#e8e8ec", SystemIssueStatusCode.Canceled, true));
            await context.IssueStatusRepository.AddAsync(CreateIssueStatus(
                "Resolved", "Rozwiązane", "Gelöst", "#e8e8ec", SystemIssueStatusCode.Resolved, true));
            await context.IssueStatusRepository.AddAsync(CreateIssueStatus(
                "Closed", "Zamknięte", "Geschlossen", "#bdcebe", SystemIssueStatusCode.Closed));

            //add also priority
            await context.IssuePriorityRepository.AddAsync(CreateIssuePriority(
                "Low", "Niski", "Niedrig", 2, "#bdcebe"));
            // The priority weights rise with severity: Low 2, Medium 5, High 7, Critical 10.
            await context.IssuePriorityRepository.AddAsync(CreateIssuePriority(
                "Medium", "Średni", "Mittel", 5, "#00897b"));
            await context.IssuePriorityRepository.AddAsync(CreateIssuePriority(
                "High", "Wysoki", "Hoch", 7, "#ffbd5a"));
            await context.IssuePriorityRepository.AddAsync(CreateIssuePriority(
                "Critical", "Krytyczny", "Kritisch", 10, "#f1566a"));

            // The channel uses the name Portal in all three languages and carries
            // CommunicationChannelCode.System as its system code.
            await context.CommunicationChanelRepository.AddAsync(CreateCommunicationChannel(
                "Portal", "Portal", "Portal", CommunicationChannelCode.System));

            // Nothing above is saved until this single commit.
            await context.CommitAsync();

        // Spaces in the English name become underscores in the translation key. For example, "In
        // progress" gives the key "IssueStatus_In_progress" and "On hold" gives
        // "IssueStatus_On_hold".
        IssueStatus CreateIssueStatus(string nameEn, string namePl, string nameDe, string color, Guid? systemCode, bool isClosing = false)
        {
            return new IssueStatus
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem("IssueStatus_"+nameEn.Replace(" ", "_"), nameEn, namePl, nameDe),
                Color = color,
                IsClosing = isClosing,
                SystemStatusCode = systemCode
            };
        }

        // Priorities have no system code. The translation key is built the same way, so "Medium"
        // gives "IssuePriority_Medium".
        IssuePriority CreateIssuePriority(string nameEn, string namePl, string nameDe, int weight, string color)
        {
            return new IssuePriority
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem("IssuePriority_"+nameEn.Replace(" ", "_"), nameEn, namePl, nameDe),
                Weight = weight,
                Color = color
            };
        }

        // Channels use the same key pattern, so "Portal" gives "CommunicationChannel_Portal".
        CommunicationChannel CreateCommunicationChannel(string nameEn, string namePl, string nameDe, Guid? systemCode)
        {
            return new CommunicationChannel
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem("CommunicationChannel_"+nameEn.Replace(" ", "_"), nameEn, namePl, nameDe),
                SystemCode = systemCode
            };
        }
    }
}

/*
 * Seeds a tenant's help desk with a default weekday working schedule, four SLA definitions and the
 * conditions that drive them, with names chosen by the context's user language. The schedule is
 * built first so its generated Id can be stamped on every definition, and the definitions' own Ids
 * then feed the condition seeding. Category and status ids are looked up by system code before any
 * condition is built. Each definition gets four conditions: two that start it, one that pauses it
 * and one that stops it. Local helper functions capture the context, the texts and the looked-up
 * ids, and a single CommitAsync runs after all the adds.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Implements IDataSeeder through its one method and holds no fields, so all state lives in locals
/// of SeedDataAsync and its local functions.
/// </summary>
public class InitSLADefinition : IDataSeeder
{
    /// <summary>
    /// Each call builds a new set of entities with freshly generated Guids rather than looking up
    /// or reusing existing schedules, definitions or conditions.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Only these three language codes are matched; the flags compare the same value, so at
        // most one of them is true.
        var lang = context.UserLanguage;
        var isEn = (lang == LanguageCode.EN_US);
        var isPl = (lang == LanguageCode.PL_PL);
        var isDe = (lang == LanguageCode.DE_DE);

        // The thirteen texts are grouped by use: 1-4 name the SLA definitions, 5-6 the category
        // conditions, 7-12 the status conditions and 13 the schedule. For any other language none
        // of the branches below runs and the texts keep their initial values.
        string transl1 = "";
        string transl2 = "";
        string transl3 = "";
        string transl4 = "";
        string transl5 = "";
        string transl6 = "";
        string transl7 = "";
        string transl8 = "";
        string transl9 = "";
        string transl10 = "";
        string transl11 = "";
        string transl12 = "";
        string transl13 = "";

        if (isEn)
        {
            // Texts 1 and 2, and likewise 3 and 4, are identical; the paired definitions are told
            // apart only by action, duration and their attached conditions.
            transl1 = "Default SLA for 'Hardware Failure'";
            transl2 = "Default SLA for 'Hardware Failure'";
            transl3 = "Default SLA for 'Software Failure'";
            transl4 = "Default SLA for 'Software Failure'";
            transl5 = "Report category 'Hardware failure'";
            transl6 = "Report category 'Software crash'";
            transl7 = "Report status 'New'";
            transl8 = "Case status 'On hold'";
            transl9 = "Application status 'In progress'";
            transl10 = "Application status 'In progress', 'Resumed'";
            transl11 = "Case status 'On hold'";
            transl12 = "Ticket Status 'Closed', 'Resolved', 'Cancelled'";
            transl13 = "Default schedule Mon-Fri (8:00 - 16:00)";
        }
        else if (isPl)
        {
            transl1 = "Domyślne SLA dla 'Awaria sprzętu'";
            transl2 = "Domyślne SLA dla 'Awaria sprzętu'";
            transl3 = "Domyślne SLA dla 'Awaria oprogramowania'";
            transl4 = "Domyślne SLA dla 'Awaria oprogramowania'";
            transl5 = "Kategoria zgłoszenia 'Awaria sprzętu'";
            transl6 = "Kategoria zgłoszenia 'Awaria oprogramowania'";
            transl7 = "Status zgłoszenia 'Nowe'";
            transl8 = "Status zgłoszenia 'Wstrzymane'";
            transl9 = "Status zgłoszenia 'W realizacji'";
            transl10 = "Status zgłoszenia 'W realizacji', 'Wznowione'";
            transl11 = "Status zgłoszenia 'Wstrzymane'";
            transl12 = "Status zgłoszenia 'Zamknięte', 'Rozwiązane', 'Anulowane'";
            transl13 = "Domyślny harmonogram Pn-Pt  (8:00 - 16:00)";
        }
        else if(isDe)
        {
            transl1 = "Standard-SLA für „Hardwarefehler“";
            transl2 = "Standard-SLA für „Hardwarefehler“";
            transl3 = "Standard-SLA für „Softwarefehler“";
            transl4 = "Standard-SLA für „Softwarefehler“";
            transl5 = "Meldekategorie „Hardwarefehler“";
            transl6 = "Meldekategorie „Software-Absturz“";
            transl7 = "Meldestatus „Neu“";
            transl8 = "Fallstatus „In der Warteschleife“";
            transl9 = "Bewerbungsstatus „In Bearbeitung“";
            transl10 = "Bewerbungsstatus „In Bearbeitung“, „Fortgesetzt“";
            transl11 = "Fallstatus „In der Warteschleife“";
            transl12 = "Ticketstatus „Geschlossen“, „Gelöst“, „Storniert“";
            transl13 = "Standardzeitplan Mo-Fr (8:00 - 16:00)";
        }

        // ===== default schedule =====
        ScheduleDefinition schedule = CreateSchedule();
        // The schedule is added before the definitions are built; its Id was already assigned in
        // CreateSchedule, so the definitions can reference it without waiting for a save.
        await context.ScheduleDefinition.AddAsync(schedule);

        // ===== SLA definitions =====
        var defaultHardwareFailureResponseSLA = CreateSLADefinition(
                name: transl1,
                slaAction: SLADefinitionAction.FirstResponse,
                durationInSeconds: (int)TimeSpan.FromHours(4).TotalSeconds,
                orderIndex: 1,
                scheduleId: schedule.Id);

        // Durations are stored as whole seconds: 4 h gives 14400 and 8 h gives 28800 for hardware,
        // and below 6 h gives 21600 and 12 h gives 43200 for software. Both hardware definitions
        // share order index 1 and both software ones index 2.
        var defaultHardwareFailureResolutionSLA = CreateSLADefinition(
                name: transl2,
                slaAction: SLADefinitionAction.ResolutionTime,
                durationInSeconds: (int)TimeSpan.FromHours(8).TotalSeconds,
                orderIndex: 1,
                scheduleId: schedule.Id);

        var defaultSoftwareFailureResponseSLA = CreateSLADefinition(
                name: transl3,
                slaAction: SLADefinitionAction.FirstResponse,
                durationInSeconds: (int)TimeSpan.FromHours(6).TotalSeconds,
                orderIndex: 2,
                scheduleId: schedule.Id);

        var defaultSoftwareFailureResolutionSLA = CreateSLADefinition(
                name: transl4,
                slaAction: SLADefinitionAction.ResolutionTime,
                durationInSeconds: (int)TimeSpan.FromHours(12).TotalSeconds,
                orderIndex: 2,
                scheduleId: schedule.Id);

        // All four definitions are added before any condition references them; their Ids come from
        // CreateSLADefinition, not from the repository.
        await context.SLADefinitionRepository.AddAsync(defaultHardwareFailureResponseSLA);
        await context.SLADefinitionRepository.AddAsync(defaultHardwareFailureResolutionSLA);
        await context.SLADefinitionRepository.AddAsync(defaultSoftwareFailureResponseSLA);
        await context.SLADefinitionRepository.AddAsync(defaultSoftwareFailureResolutionSLA);


        // SLAConditions ------
        var categoryHardwareFailureId = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.HardwareFailure);
        // Each lookup yields a nullable Guid, and the .Value reads below throw
        // InvalidOperationException when a code has no match, so these categories and statuses
        // must already exist before this seeder runs.
        var categoryPrinterFailureId = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.PrinterFailure);
        var categoryMonitorFailureId = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.MonitorFailure);
        var categorySoftwareFailureId = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.SoftwareFailure);
        var categoryEmailFailured = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.EmailFailure);
        var categoryOutlookId = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.Outlook);
        var categoryTheBatId = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.TheBat);
        // Seven statuses are fetched and each one is used by at least one of the two condition
        // sets below.
        var statusNewId = await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.New);
        var statusInProgressId = await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.InProgress);
        var statusResumedId = await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.Resumed);
        var statusOnHoldId = await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.OnHold);
        var statusClosedId = await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.Closed);
        var statusCanceledId = await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.Canceled);
        var statusResolvedId = await context.IssueStatusRepository.GetIssueStatusIdByCode(SystemIssueStatusCode.Resolved);


        // Hardware definitions get the hardware, printer and monitor categories; the response
        // definition gets the issue condition set and the resolution definition the project set,
        // both naming their category condition with text 5.
        await SeedIssueSLASampleConditions(defaultHardwareFailureResponseSLA.Id, transl5, new List<Guid>() { categoryHardwareFailureId!.Value, categoryPrinterFailureId!.Value, categoryMonitorFailureId!.Value });
        await SeedProjectSLASampleConditions(defaultHardwareFailureResolutionSLA.Id, transl5, new List<Guid>() { categoryHardwareFailureId!.Value, categoryPrinterFailureId!.Value, categoryMonitorFailureId!.Value });

        // Software definitions get four categories, the software and email failure codes plus the
        // two further codes listed, with text 6 as the category condition name.
        await SeedIssueSLASampleConditions(defaultSoftwareFailureResponseSLA.Id, transl6, new List<Guid>() { categorySoftwareFailureId!.Value, categoryEmailFailured!.Value, categoryOutlookId!.Value, categoryTheBatId!.Value });
        await SeedProjectSLASampleConditions(defaultSoftwareFailureResolutionSLA.Id, transl6, new List<Guid>() { categorySoftwareFailureId!.Value, categoryEmailFailured!.Value, categoryOutlookId!.Value, categoryTheBatId!.Value });

        async Task SeedIssueSLASampleConditions(Guid slaDefinitionId, string categoryName, List<Guid> categoryIds)
        {
            // Starts on status New at order 1 together with the category condition at order 2,
            // pauses on On hold and stops on In progress; pause and stop reuse index 1, so
            // OrderIndex is not unique within one definition.
            await context.SLAConditionRepository.AddAsync(CreateIssueStatusCondition(transl7, new List<Guid>() { statusNewId!.Value }, 1, SLAConditionActionType.Start, slaDefinitionId));
            await context.SLAConditionRepository.AddAsync(CreateIssueCategoryCondition(categoryName, categoryIds, 2, SLAConditionActionType.Start, slaDefinitionId));
            await context.SLAConditionRepository.AddAsync(CreateIssueStatusCondition(transl8, new List<Guid>() { statusOnHoldId!.Value }, 1, SLAConditionActionType.Pause, slaDefinitionId));
            await context.SLAConditionRepository.AddAsync(CreateIssueStatusCondition(transl9, new List<Guid>() { statusInProgressId!.Value }, 1, SLAConditionActionType.Stop, slaDefinitionId));
        }

        // Same shape as the issue set, but the start status is either In progress or Resumed and
        // the stop fires on any of three closing statuses; the On hold pause is shared.
        async Task SeedProjectSLASampleConditions(Guid slaDefinitionId, string categoryName, List<Guid> categoryIds)
        {
            await context.SLAConditionRepository.AddAsync(CreateIssueStatusCondition(transl10, new List<Guid>() { statusInProgressId!.Value, statusResumedId!.Value }, 1, SLAConditionActionType.Start, slaDefinitionId));
            await context.SLAConditionRepository.AddAsync(CreateIssueCategoryCondition(categoryName, categoryIds, 2, SLAConditionActionType.Start, slaDefinitionId));
            await context.SLAConditionRepository.AddAsync(CreateIssueStatusCondition(transl11, new List<Guid>() { statusOnHoldId!.Value }, 1, SLAConditionActionType.Pause, slaDefinitionId));
            // The three closing status ids are serialized together into one IN condition rather
            // than three separate conditions.
            await context.SLAConditionRepository.AddAsync(CreateIssueStatusCondition(transl12, new List<Guid>() { statusClosedId!.Value, statusCanceledId!.Value, statusResolvedId!.Value }, 1, SLAConditionActionType.Stop, slaDefinitionId));
        }

        // Builds an active definition of type Normal; the Guid is generated first so the same
        // value can be embedded in the translation key, for example SLADefinition_<id>_Name, while
        // NameOld keeps the plain text.
        SLADefinition CreateSLADefinition(
            string name,
            SLADefinitionAction slaAction,
            int durationInSeconds,
            int orderIndex,
            Guid scheduleId
        )
        {
            Guid id = Guid.NewGuid();
            return new SLADefinition()
            {
                Id = id,
                DralaDexId = context.DralaDexId,
                IsActive = true,
                Name = Translation.Create($"SLADefinition_{id}_Name", name),
                NameOld = name,
                SLAType = Pelbefen.Shared.SLADefinitionType.Normal,
                SLAAction = slaAction,
                DurationInSeconds = durationInSeconds,
                OrderIndex = orderIndex,
                ScheduleDefinitionId = scheduleId
            };
        }

        // Builds an ISSUE_STATUS condition testing IssueStatus.Id with operator IN; the right
        // operand is the Newtonsoft JSON text of the id list wrapped in
        // IssueStatusConditionParams, and the interpolation adds nothing around it. Unlike
        // definitions, the name is stored as plain text, not as a Translation.
        SLACondition CreateIssueStatusCondition(string name, List<Guid> statusIds,
                int orderIndex, SLAConditionActionType actionType, Guid slaDefinitionId)
        {
            return new SLACondition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                ConditionType = (int)SLAConditionType.ISSUE_STATUS,
                Operator = "IN",
                LeftOperandValue = $"IssueStatus.Id",
                RightOperandValue = $"{JsonConvert.SerializeObject(new IssueStatusConditionParams() { IssueStatusIds = statusIds })}",
                OrderIndex = orderIndex,
                ActionType = actionType,
                SLADefinitionId = slaDefinitionId,
            };
        }

        // Mirrors the status builder for ISSUE_CATEGORY on IssueCategory.Id, wrapping the ids in
        // IssueCategoryConditionParams; as there, the condition type enum is cast to int for
        // storage.
        SLACondition CreateIssueCategoryCondition(string name, List<Guid> categoryIds,
                int orderIndex, SLAConditionActionType actionType, Guid slaDefinitionId)
        {
            return new SLACondition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                ConditionType = (int)SLAConditionType.ISSUE_CATEGORY,
                Operator = "IN",
                LeftOperandValue = $"IssueCategory.Id",
                RightOperandValue = $"{JsonConvert.SerializeObject(new IssueCategoryConditionParams() { IssueCategoryIds = categoryIds })}",
                OrderIndex = orderIndex,
                ActionType = actionType,
                SLADefinitionId = slaDefinitionId,
            };
        }



        // Only Monday to Friday are set, each a regular day from 8:00 to 16:00, giving 8 working
        // hours a day; Saturday and Sunday are inactive. With this schedule the 8 h hardware
        // resolution limit equals one full working day.
        ScheduleDefinition CreateSchedule()
        {
            // In integer arithmetic 8 * 60 / 60 is 480 / 60 = 8 and 16 * 60 / 60 is 960 / 60 = 16,
            // so every set day runs from hour 8 to hour 16.
            var schedule = new ScheduleDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl13,
                Monday = new ScheduleDay
                {
                    DayType = ScheduleDayType.RegularDay,
                    Start = TimeSpan.FromHours(8 * 60 / 60), // 8:00
                    End = TimeSpan.FromHours(16 * 60 / 60), // 16:00
                },
                Tuesday = new ScheduleDay
                {
                    DayType = ScheduleDayType.RegularDay,
                    Start = TimeSpan.FromHours(8 * 60 / 60), // 8:00
                    End = TimeSpan.FromHours(16 * 60 / 60), // 16:00
                },
                Wenesday = new ScheduleDay
                {
                    DayType = ScheduleDayType.RegularDay,
                    Start = TimeSpan.FromHours(8 * 60 / 60), // 8:00
                    End = TimeSpan.FromHours(16 * 60 / 60), // 16:00
                },
                Thursday = new ScheduleDay
                {
                    DayType = ScheduleDayType.RegularDay,
                    Start = TimeSpan.FromHours(8 * 60 / 60), // 8:00
                    End = TimeSpan.FromHours(16 * 60 / 60), // 16:00
                },
                Friday = new ScheduleDay
                {
                    DayType = ScheduleDayType.RegularDay,
                    Start = TimeSpan.FromHours(8 * 60 / 60), // 8:00
                    End = TimeSpan.FromHours(16 * 60 / 60), // 16:00
                },
            };
            // Stored as the schedule handlers store one: every weekday set.
            schedule.Normalize();

            // The schedule comes back with its Guid already set; adding it to the context is left
            // to the caller.
            return schedule;
        }

        // A single commit follows every add; if any id lookup above throws first, execution never
        // reaches this line.
        await context.CommitAsync();
    }
}

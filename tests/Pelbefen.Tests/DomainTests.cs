/*
 * Unit checks of domain rules that need no server. Data-access grants stored as JSON become typed
 * parameters, then specification expressions that are compiled and run over in-memory entity
 * lists. Configuration item, relation and document history records are built from one attribute
 * update. Working time and weekly recurrences are worked out over a period. Each test builds its
 * own entities, calls one domain method and asserts on the result, so the tests share no state and
 * can run in any order.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Domain.Specifications.Absences;
using Pelbefen.Domain.Specifications.DomainControllers;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Xunit;

namespace Pelbefen.Tests;

public class DomainTests
{
    [Fact]
    public void GrantedDataAccessLevel_FiltersObjectsThroughItsSpecification()
    {
        // Two ids: only the first is granted, so the second must be filtered out and shows that
        // the filter is real.
        Guid allowed = Guid.NewGuid();
        Guid other = Guid.NewGuid();
        // The grant keeps its parameters as JSON text in AccessGranted, written with Newtonsoft
        // here in the same shape that FromDataAccessLevel reads back.
        var granted = new UserConcreteDataAccessLevel
        {
            AccessLevelType = DataAccessLevelType.DomainControllerDataAccessLevel,
            AccessLevel = AccessLevel.Selection,
            AccessGranted = JsonConvert.SerializeObject(new DomainControllerDataAccessLevelParams { AllowedObjectIds = [allowed] })
        };

        // FromDataAccessLevel picks the parameter type from AccessLevelType and reads the JSON.
        // The record's AccessLevel is carried onto the parameters it returns, which the next
        // assertion checks.
        var parameters = Assert.IsType<DomainControllerDataAccessLevelParams>(DataAccessLevelParameters.FromDataAccessLevel(granted));
        Assert.Equal(AccessLevel.Selection, parameters.AccessLevel);

        var level = new DomainControllerDataAccessLevel(Guid.NewGuid()) { BasicParameters = parameters };
        var rows = new List<DomainControllerEF> { new() { Id = allowed }, new() { Id = other } };

        // ToExpression gives an expression tree over the entity. Compiling it turns it into a
        // delegate that LINQ to Objects can use, so the rule EF would translate runs here on a
        // plain list and keeps only the allowed row.
        var visible = rows.Where(new DomainControllerAccessibleSpecification([level]).ToExpression().Compile()).ToList();
        Assert.Equal(allowed, Assert.Single(visible).Id);

        // No usable level means nothing is visible, never everything.
        var nothingGranted = new DomainControllerAccessibleSpecification([new DomainControllerDataAccessLevel(Guid.NewGuid())]).ToExpression().Compile();
        // A level with no BasicParameters must match no row at all. DoesNotContain with a
        // predicate fails if even one row passes.
        Assert.DoesNotContain(rows, row => nothingGranted(row));
        // With no AccessGranted text, FromDataAccessLevel returns null rather than empty
        // parameters, so callers must handle a missing grant.
        Assert.Null(DataAccessLevelParameters.FromDataAccessLevel(new UserConcreteDataAccessLevel { AccessLevelType = DataAccessLevelType.DomainControllerDataAccessLevel }));
    }

    [Fact]
    public void AbsenceDataAccessLevel_WithOnlyAllowedPersonIds_ShowsTheirAbsences()
    {
        Guid allowed = Guid.NewGuid();
        // Only AllowedPersonIds is set and every other absence parameter is left at its default.
        // That default must not hide the listed person's rows.
        var level = new AbsenceDataAccessLevel(Guid.NewGuid()) { AbsenceAccessLevel = new AbsenceDataAccessLevelParams { AllowedPersonIds = [allowed] } };
        var rows = new List<PersonAbsenceEF> { new() { PersonId = allowed }, new() { PersonId = Guid.NewGuid() } };

        // Of the two rows, the one whose PersonId matches the allowed id is the only one that
        // passes.
        var visible = rows.Where(new AbsenceAccessibleSpecification([level]).ToExpression().Compile()).ToList();
        Assert.Equal(allowed, Assert.Single(visible).PersonId);
    }

    [Fact]
    public void ConfigurationItemHistory_FromUpdate_LeavesCreatedAndRemovedDatesNull()
    {
        // An Update change with a new text value. The history builder decides which date fields to
        // fill from ChangeType.
        var change = new AttributeChange { AttributeDefinitionId = Guid.NewGuid(), ChangeType = AttributeChangeType.Update, ValueText = "new" };

        // The item, the change, an id and an empty collection are passed in. An update must set
        // only ModifiedAt.
        var history = ConfigurationItemHistory.FromConfigurationItemHistoryAttributeChange(new ConfigurationItemToEdit { Id = Guid.NewGuid() }, change, Guid.NewGuid(), []);

        Assert.NotNull(history.ModifiedAt);
        Assert.Null(history.CreatedDate);
        Assert.Null(history.RemovedDate);
    }

    [Fact]
    public void CIRelationHistory_FromUpdate_LeavesCreatedAndRemovedDatesNull()
    {
        var change = new AttributeChange { AttributeDefinitionId = Guid.NewGuid(), ChangeType = AttributeChangeType.Update, ValueText = "new" };

        // The same rule as for configuration items, checked for a relation's history built from
        // the same kind of change.
        var history = CIRelationHistory.FromConfigurationItemHistoryAttributeChange(new CIRelation { Id = Guid.NewGuid() }, change, Guid.NewGuid(), []);

        Assert.NotNull(history.ModifiedAt);
        Assert.Null(history.CreatedDate);
        Assert.Null(history.RemovedDate);
    }

    [Fact]
    public void DocumentHistory_FromUpdate_LeavesCreatedAndRemovedDatesNull()
    {
        var change = new AttributeChange { AttributeDefinitionId = Guid.NewGuid(), ChangeType = AttributeChangeType.Update, ValueText = "new" };

        // The same rule again, for a document's history built through its own factory method.
        var history = DocumentHistory.FromDocumentHistoryAttributeChange(new Document { Id = Guid.NewGuid() }, change, Guid.NewGuid(), []);

        Assert.NotNull(history.ModifiedAt);
        Assert.Null(history.CreatedDate);
        Assert.Null(history.RemovedDate);
    }

    [Fact]
    public void ScheduleDefinition_CountsOnlyWorkingTimeOutsideExcludedDates()
    {
        // Work runs from 8:00 to 16:00, so a full working day counts 8 hours and a partial day is
        // clipped to that window.
        var workday = new ScheduleDay { DayType = ScheduleDayType.RegularDay, Start = TimeSpan.FromHours(8), End = TimeSpan.FromHours(16) };
        var schedule = new ScheduleDefinition
        {
            Monday = workday, Tuesday = workday, Wenesday = workday, Thursday = workday, Friday = workday,
            ExcludedDates = [new ScheduleExcludedDay { Date = new DateTime(2025, 1, 8) }]
        };

        // Monday 6 Jan 2025 10:00 to Friday 10 Jan 12:00: 6 h + 8 h + (Wednesday excluded) + 8 h + 4 h.
        TimeSpan time = schedule.GetTimeInSchedule(new TimePeriod(new DateTime(2025, 1, 6, 10, 0, 0), new DateTime(2025, 1, 10, 12, 0, 0)));
        // The first day counts only from 10:00 (6 h) and the last only up to 12:00 (4 h). The
        // excluded day adds nothing, even though it is a regular working weekday.
        Assert.Equal(TimeSpan.FromHours(26), time);
    }

    [Fact]
    public void TaskSchedulerDefinition_YieldsWeeklyOccurrencesInThePeriod()
    {
        // Both IsEnabled and IsRecursive are set, and StartDate lies before the queried period, so
        // every matching weekday inside the period counts.
        var definition = new TaskSchedulerDefinition
        {
            IsEnabled = true,
            IsRecursive = true,
            StartDate = new DateTime(2025, 1, 1),
            EventTime = new TimeSpan(9, 30, 0),
            RecurenceOptions = new RecurenceOptions
            {
                RecurenceType = Pelbefen.Shared.Scheduler.RecurenceType.Weekly,
                Interval = 1,
                DaysOfWeek = (int)(Dates.Recurring.Day.Monday | Dates.Recurring.Day.Thursday)
            }
        };

        // Only each occurrence's Date is compared, with the 9:30 EventTime already added to it.
        var dates = definition.GetOccurences(new TimePeriod(new DateTime(2025, 1, 6), new DateTime(2025, 1, 13, 9, 30, 0))).Select(x => x.Date).ToList();

        // The period runs from Monday 00:00 to 9:30 on the following Monday, and that Monday's
        // 9:30 run is expected. An occurrence exactly at the end of the period is therefore
        // included.
        Assert.Equal([new DateTime(2025, 1, 6, 9, 30, 0), new DateTime(2025, 1, 9, 9, 30, 0), new DateTime(2025, 1, 13, 9, 30, 0)], dates);
    }
}

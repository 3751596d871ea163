/*
 * Narrows an issue query to the one report bucket a grouped row refers to, given the aggregate
 * kind and the bucket's key string. GetGroupedQuery is the entry point. For ID-based aggregates it
 * compares a foreign key with the parsed key. For date aggregates it hands off to
 * QueryCreatedDateToAggregate, to QueryClosedDateToAggregate, or to both joined by Union. Each
 * date method reads the key in a format tied to the aggregate and keeps issues whose date falls in
 * that bucket; week buckets get their Monday from FirstDateOfISOWeek. Every method only adds Where
 * clauses, so nothing runs until the query is enumerated.
 */
using System.Linq.Expressions;
using LinqKit;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared.Reports;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.DataAccess.Core.Helpers;

public static class ReportFilterBuilderHelper
{
    /// <summary>
    /// Picks one filter from the aggregate kind and applies it to the caller's query. An aggregate
    /// matching none of the branches returns the query unfiltered.
    /// </summary>
    public static IQueryable<IssueEF> GetGroupedQuery(this IQueryable<IssueEF> query, Aggregate aggregate, string? groupId, string? dateAggregateField = null)
    {
        // The parsed key feeds most branches. ReporterCompany compares the raw string instead, and
        // ReporterPerson parses groupId itself.
        var guidValue = groupId.Parse();

        if (aggregate == Aggregate.Type)
        {
            query = query.Where(x => x.IssueTypeId == guidValue);
        }else if (aggregate == Aggregate.Category)
        {
            // Returning here gives the same result as assigning and falling through to the final
            // return.
            return query.Where(x => x.IssueCategoryId == guidValue);
        }
        else if (aggregate == Aggregate.Priority)
        {
            query = query.Where(x => x.IssuePriorityId == guidValue);
        }
        else if (aggregate == Aggregate.Impact)
        {
            query = query.Where(x => x.IssueImpactId == guidValue);
        }
        else if (aggregate == Aggregate.AssigneeGroup)
        {
            query = query.Where(x => x.AssigneeGroupId == guidValue);
        }
        else if (aggregate == Aggregate.AssigneePerson)
        {
            // A key that parses to no value selects issues without an assignee person, rather than
            // comparing against null.
            query = guidValue.HasValue
                ? query.Where(IssueExpressionHelper.AssigneePerson(guidValue))
                : query.Where(IssueExpressionHelper.NoAssigneePerson());
        }
        else if(aggregate == Aggregate.ReporterCompany)
        {
            query = query.Where(x => x.ReporterCompany == groupId);
        }
        else if (IsDateAggregate(aggregate))
        {
            // dateAggregateField chooses the date column. A non-empty value other than these two
            // names leaves the query unfiltered.
            if(dateAggregateField == "CreatedDate")
                return query.QueryCreatedDateToAggregate(aggregate, groupId);
            if(dateAggregateField == "ClosedDate")
                return query.QueryClosedDateToAggregate(aggregate, groupId);
            if (string.IsNullOrEmpty(dateAggregateField))
            {
                var createdIssues = query.QueryCreatedDateToAggregate(aggregate, groupId);
                var closedIssues = query.QueryClosedDateToAggregate(aggregate, groupId);
                // Union yields issues created or closed in the bucket, and an issue that matches
                // both appears once.
                return createdIssues.Union(closedIssues);
            }
        }
        else if (aggregate == Aggregate.ReporterPerson) //Issues query, Reporter is in this enttiy
        {
            if (groupId is null)
            {
                // A null key stands for the "no reporter" bucket. The other branch parses groupId
                // directly, so a non-null key that isn't a GUID throws when the query is
                // translated or run.
                query = query.Where(x => x.Reporter == null);
            }
            else
            {
                query = query.Where(x => x.Reporter.Id == Guid.Parse(groupId));
            }
        }
        else if (aggregate == Aggregate.ReporterOrganization) //Issues query, Org is in this entity
        {
            // The organization's Id is compared with the parsed key.
            query = query.Where(x => x.ReporterOrganization.Id == guidValue);
        }

        return query;
    }
    private static bool IsDateAggregate(Aggregate aggregate)
    {
        // These five kinds carry a date-shaped key and go to the date filters; every other kind is
        // matched by ID.
        return aggregate == Aggregate.Day ||
        aggregate == Aggregate.Week ||
        aggregate == Aggregate.Month ||
        aggregate == Aggregate.Quarter ||
        aggregate == Aggregate.Year;
    }

    /// <summary>
    /// Filters on CreatedDate. Day and Month use a parsed date; Week, Quarter and Year parse their
    /// own formats from the same string.
    /// </summary>
    public static IQueryable<IssueEF> QueryCreatedDateToAggregate(this IQueryable<IssueEF> query, Aggregate aggregate, string dateValue)
    {
        // An unparsable value becomes DateTime.MinValue instead of throwing. Only the Day and
        // Month branches read this date.
        var date = DateTime.TryParse(dateValue, out var parsedDate) ? parsedDate : DateTime.MinValue;

        switch (aggregate)
        {
            case Aggregate.Day:
                return query.Where(x =>
                    x.CreatedDate.HasValue && DateOnly.FromDateTime(x.CreatedDate.Value) == DateOnly.FromDateTime(date));

            case Aggregate.Week:
                // Week keys have the form "year Wweek". For example, "Y W7" splits into the year
                // and "7". A key without " W" has no second part, so indexing it throws.
                var parts = dateValue.Split(" W");
                var weekYear = int.Parse(parts[0]);
                var weekOfYear      = int.Parse(parts[1]);

                var firstDayOfWeek = FirstDateOfISOWeek(weekYear, weekOfYear: weekOfYear);
                // Adding six days to the Monday gives the Sunday. Both bounds are compared as
                // DateOnly, so an issue created late on that Sunday is still inside the week.
                var lastDayOfWeek  = firstDayOfWeek.AddDays(6);

                return query.Where(x =>
                    x.CreatedDate.HasValue &&
                    DateOnly.FromDateTime(x.CreatedDate.Value) >= DateOnly.FromDateTime(firstDayOfWeek))
                    .Where(x => x.CreatedDate.HasValue && DateOnly.FromDateTime(x.CreatedDate.Value) <= DateOnly.FromDateTime(lastDayOfWeek));

            // Month keys are any string DateTime can parse; only the parsed year and month are
            // compared.
            case Aggregate.Month:
                return query.Where(x =>
                    x.CreatedDate.HasValue &&
                    x.CreatedDate.Value.Year == date.Year &&
                    x.CreatedDate.Value.Month == date.Month);

            case Aggregate.Quarter:
                // Quarter keys have the form "year Qn". The string is split twice, once for each
                // part.
                var yearQ = int.Parse(dateValue.Split(" Q")[0]);
                var quarter = int.Parse(dateValue.Split(" Q")[1]);

                // (Month + 2) / 3 maps months to quarters with integer division: month 1 gives 3/3
                // = 1, month 3 gives 5/3 = 1, month 4 gives 6/3 = 2, and month 12 gives 14/3 = 4.
                return query.Where(x =>
                    x.CreatedDate.HasValue &&
                    x.CreatedDate.Value.Year == yearQ &&
                    (x.CreatedDate.Value.Month + 2) / 3 == quarter);

            case Aggregate.Year:
                // Year keys are a bare integer; any other text throws a FormatException.
                var year = int.Parse(dateValue);

                return query.Where(x =>
                    x.CreatedDate.HasValue &&
                    x.CreatedDate.Value.Year == year);
        }

        // Only reached for aggregates that aren't date kinds, which leave the query untouched.
        return query;
    }

    /// <summary>
    /// Applies the same key formats and bucket rules as the CreatedDate filter, but to ClosedDate.
    /// Issues with no closed date never match.
    /// </summary>
    public static IQueryable<IssueEF> QueryClosedDateToAggregate(this IQueryable<IssueEF> query, Aggregate aggregate, string dateValue)
    {
        var date = DateTime.TryParse(dateValue, out var parsedDate) ? parsedDate : DateTime.MinValue;

        switch (aggregate)
        {
            case Aggregate.Day:
                return query.Where(x =>
                    x.ClosedDate.HasValue && DateOnly.FromDateTime(x.ClosedDate.Value) == DateOnly.FromDateTime(date));

            case Aggregate.Week:
                var parts = dateValue.Split(" W");
                var weekYear = int.Parse(parts[0]);
                var weekOfYear = int.Parse(parts[1]);

                var firstDayOfWeek = FirstDateOfISOWeek(weekYear, weekOfYear: weekOfYear);
                var lastDayOfWeek = firstDayOfWeek.AddDays(6);

                return query.Where(x =>
                    x.ClosedDate.HasValue &&
                    DateOnly.FromDateTime(x.ClosedDate.Value) >= DateOnly.FromDateTime(firstDayOfWeek))
                    .Where(x => x.ClosedDate.HasValue && DateOnly.FromDateTime(x.ClosedDate.Value) <= DateOnly.FromDateTime(lastDayOfWeek));

            case Aggregate.Month:
                return query.Where(x =>
                    x.ClosedDate.HasValue &&
                    x.ClosedDate.Value.Year == date.Year &&
                    x.ClosedDate.Value.Month == date.Month);

            case Aggregate.Quarter:
                var yearQ = int.Parse(dateValue.Split(" Q")[0]);
                var quarter = int.Parse(dateValue.Split(" Q")[1]);

                return query.Where(x =>
                    x.ClosedDate.HasValue &&
                    x.ClosedDate.Value.Year == yearQ &&
                    (x.ClosedDate.Value.Month + 2) / 3 == quarter);

            case Aggregate.Year:
                var year = int.Parse(dateValue);

                return query.Where(x =>
                    x.ClosedDate.HasValue &&
                    x.ClosedDate.Value.Year == year);
        }

        return query;
    }

    /// <summary>
    /// Same rules applied to DueDate.
    /// </summary>
    public static IQueryable<IssueEF> QueryDueDateToAggregate(this IQueryable<IssueEF> query, Aggregate aggregate, string dateValue)
    {
        // As in the other date filters, a failed parse falls back to DateTime.MinValue.
        var date = DateTime.TryParse(dateValue, out var parsedDate) ? parsedDate : DateTime.MinValue;

        switch (aggregate)
        {
            case Aggregate.Day:
                return query.Where(x =>
                    x.DueDate.HasValue && DateOnly.FromDateTime(x.DueDate.Value) == DateOnly.FromDateTime(date));

            case Aggregate.Week:
                var parts = dateValue.Split(" W");
                var weekYear = int.Parse(parts[0]);
                var weekOfYear = int.Parse(parts[1]);

                var firstDayOfWeek = FirstDateOfISOWeek(weekYear, weekOfYear: weekOfYear);
                var lastDayOfWeek = firstDayOfWeek.AddDays(6);

                return query.Where(x =>
                    x.DueDate.HasValue &&
                    DateOnly.FromDateTime(x.DueDate.Value) >= DateOnly.FromDateTime(firstDayOfWeek))
                    .Where(x => x.DueDate.HasValue && DateOnly.FromDateTime(x.DueDate.Value) <= DateOnly.FromDateTime(lastDayOfWeek));

            case Aggregate.Month:
                return query.Where(x =>
                    x.DueDate.HasValue &&
                    x.DueDate.Value.Year == date.Year &&
                    x.DueDate.Value.Month == date.Month);

            case Aggregate.Quarter:
                var yearQ = int.Parse(dateValue.Split(" Q")[0]);
                var quarter = int.Parse(dateValue.Split(" Q")[1]);

                return query.Where(x =>
                    x.DueDate.HasValue &&
                    x.DueDate.Value.Year == yearQ &&
                    (x.DueDate.Value.Month + 2) / 3 == quarter);

            case Aggregate.Year:
                var year = int.Parse(dateValue);

                return query.Where(x =>
                    x.DueDate.HasValue &&
                    x.DueDate.Value.Year == year);
        }

        return query;
    }

    /// <summary>
    /// Same rules applied to DueDateSLA.
    /// </summary>
    public static IQueryable<IssueEF> QueryDueDateSLAToAggregate(this IQueryable<IssueEF> query, Aggregate aggregate, string dateValue)
    {
        // As in the other date filters, a failed parse falls back to DateTime.MinValue.
        var date = DateTime.TryParse(dateValue, out var parsedDate) ? parsedDate : DateTime.MinValue;

        switch (aggregate)
        {
            case Aggregate.Day:
                return query.Where(x =>
                    x.DueDateSLA.HasValue && DateOnly.FromDateTime(x.DueDateSLA.Value) == DateOnly.FromDateTime(date));

            case Aggregate.Week:
                var parts = dateValue.Split(" W");
                var weekYear = int.Parse(parts[0]);
                var weekOfYear = int.Parse(parts[1]);

                var firstDayOfWeek = FirstDateOfISOWeek(weekYear, weekOfYear: weekOfYear);
                var lastDayOfWeek = firstDayOfWeek.AddDays(6);

                return query.Where(x =>
                    x.DueDateSLA.HasValue &&
                    DateOnly.FromDateTime(x.DueDateSLA.Value) >= DateOnly.FromDateTime(firstDayOfWeek))
                    .Where(x => x.DueDateSLA.HasValue && DateOnly.FromDateTime(x.DueDateSLA.Value) <= DateOnly.FromDateTime(lastDayOfWeek));

            case Aggregate.Month:
                return query.Where(x =>
                    x.DueDateSLA.HasValue &&
                    x.DueDateSLA.Value.Year == date.Year &&
                    x.DueDateSLA.Value.Month == date.Month);

            case Aggregate.Quarter:
                var yearQ = int.Parse(dateValue.Split(" Q")[0]);
                var quarter = int.Parse(dateValue.Split(" Q")[1]);

                return query.Where(x =>
                    x.DueDateSLA.HasValue &&
                    x.DueDateSLA.Value.Year == yearQ &&
                    (x.DueDateSLA.Value.Month + 2) / 3 == quarter);

            case Aggregate.Year:
                var year = int.Parse(dateValue);

                return query.Where(x =>
                    x.DueDateSLA.HasValue &&
                    x.DueDateSLA.Value.Year == year);
        }

        return query;
    }

    /// <summary>
    /// Returns the Monday that starts the given ISO week. ISO week 1 is the week that contains
    /// January 4.
    /// </summary>
    private static DateTime FirstDateOfISOWeek(int year, int weekOfYear)
    {
        var jan4    = new DateTime(year, 1, 4);
        // DayOfWeek counts Sunday as 0 and Monday as 1, so 1 minus that value is the offset from
        // January 4 back to Monday.
        var dayOfWeek = (int)jan4.DayOfWeek;
        var diff    = 1 - dayOfWeek;
        // Sunday would give +1, which points forward. Subtracting 7 turns it into -6, the Monday
        // before. Thursday gives -3 directly.
        if (diff > 0) diff -= 7;
        // Each week after the first adds seven days; week 3, for example, adds 14.
        return jan4.AddDays(diff + (weekOfYear - 1) * 7);
    }
}

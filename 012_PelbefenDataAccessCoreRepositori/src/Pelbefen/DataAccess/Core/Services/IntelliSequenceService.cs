/*
 * Fill is the shared path behind both public methods, and the change flag picks the
 * change-specific counters. Global counters are read and written as Configuration rows through
 * Next, Value and Set. Row looks at the context's tracked rows before querying the database, so a
 * counter bumped earlier in the same unit of work is seen at its unsaved value.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Services;

/// <summary>
/// Fills the counter tokens that IssueBuilder leaves in an issue number ([GlobalAuto],
/// [GlobalAutoByYear], [GlobalTypeAuto], [GlobalCategoryAuto]) with the next value of each
/// counter: the global ones kept in Configuration, the type and category ones on their rows.
/// Counters are advanced on the tracked entities; the caller saves.
/// </summary>
public static class IntelliSequenceService
{
    public static string GenerateSequenceForIssue(IssueTypeEF issueType, IssueCategoryEF issueCategory, WorkflowStageEF workflowStage, string number, EntityContext context)
        => Fill(number, issueType, issueCategory, false, context);

    public static string? GenerateSequenceForIssueChange(Guid issueId, IssueTypeEF? issueType, IssueCategoryEF? issueCategory, WorkflowStageEF workflowStage, string number, EntityContext context)
        => string.IsNullOrEmpty(number) ? null : Fill(number, issueType, issueCategory, true, context);

    static string Fill(string number, IssueTypeEF? issueType, IssueCategoryEF? issueCategory, bool change, EntityContext context)
    {
        if (string.IsNullOrEmpty(number))
            return number;
        // Replace swaps every copy of the token with the same single value, so each token kind
        // advances its counter at most once per call.
        if (number.Contains("[GlobalAuto]"))
            number = number.Replace("[GlobalAuto]", Next(context, change ? ConfigurationKey.LastIssueChangeAutoNumber : ConfigurationKey.LastIssueAutoNumber).ToString());
        if (number.Contains("[GlobalAutoByYear]"))
        {
            var key = change ? ConfigurationKey.LastIssueChangeAutoNumberByYear : ConfigurationKey.LastIssueAutoNumberByYear;
            var year = DateTime.Now.Year.ToString();
            // When the stored year is missing or differs from the current one, both by-year
            // counters are reset to "0" before Next runs. The first number of the new year then
            // comes out as 1.
            if (Value(context, ConfigurationKey.CurrentYear) != year)
            {
                Set(context, ConfigurationKey.CurrentYear, year);
                Set(context, ConfigurationKey.LastIssueAutoNumberByYear, "0");
                Set(context, ConfigurationKey.LastIssueChangeAutoNumberByYear, "0");
            }
            number = number.Replace("[GlobalAutoByYear]", Next(context, key).ToString());
        }
        // With a null type or category, its token stays in the text unchanged.
        if (issueType != null && number.Contains("[GlobalTypeAuto]"))
            number = number.Replace("[GlobalTypeAuto]", (change ? ++issueType.LastAutoChangeNumber : ++issueType.LastAutoNumber).ToString());
        if (issueCategory != null && number.Contains("[GlobalCategoryAuto]"))
            number = number.Replace("[GlobalCategoryAuto]", (change ? ++issueCategory.LastIssueChangeNumberMaskAutoNumber : ++issueCategory.LastIssueNumberMaskAutoNumber).ToString());
        return number;
    }

    static int Next(EntityContext context, string key)
    {
        // A missing or non-numeric value leaves last at 0, so such a counter starts at 1. For
        // example, "41" is stored back as "42" and 42 is returned.
        int.TryParse(Value(context, key), out var last);
        Set(context, key, (last + 1).ToString());
        return last + 1;
    }

    /// <summary>
    /// Only rows with no configuration group count as global counters.
    /// </summary>
    static ConfigurationEF? Row(EntityContext context, string key)
        => context.Configuration.Local.FirstOrDefault(x => x.Key == key && x.ConfigurationGroupId == null)
           ?? context.Configuration.FirstOrDefault(x => x.Key == key && x.ConfigurationGroupId == null);

    static string? Value(EntityContext context, string key) => Row(context, key)?.Value;

    /// <summary>
    /// A newly added row is found in Local on the next lookup, so a second Set in the same context
    /// updates that row instead of adding another.
    /// </summary>
    static void Set(EntityContext context, string key, string value)
    {
        var row = Row(context, key);
        if (row != null)
            row.Value = value;
        else
            context.Configuration.Add(new ConfigurationEF { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, Key = key, Value = value });
    }
}

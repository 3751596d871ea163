/*
 * Records the issue and workflow stage action IDs a set of fields is built for, and how they are
 * grouped. An explicit grouping wins; otherwise the constructor infers one from which ID lists are
 * non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
  public class FieldsWithPlaceholdersOptions
  {
    public enum GroupingSubject
    {
      None,
      Issues,
      WorkflowStageActions
    }

    public FieldsWithPlaceholdersOptions(GroupingSubject? grouping, IEnumerable<Guid>? issueIds = null, IEnumerable<Guid>? workflowStageActionIds = null)
    {
      // Null ID sequences become empty lists, so neither the inference below nor callers see null.
      IssueIds = issueIds?.ToList() ?? [];
      WorkflowStageActionIds = workflowStageActionIds?.ToList() ?? [];

      if (grouping.HasValue)
      {
        Grouping = grouping.Value;
      }
      else if (IssueIds.Any() && !WorkflowStageActionIds.Any())
      {
        Grouping = GroupingSubject.Issues;
      }
      else if (WorkflowStageActionIds.Any())
      {
        Grouping = GroupingSubject.WorkflowStageActions;
      }
      else
      {
        Grouping = GroupingSubject.None;
      }
    }
    public FieldsWithPlaceholdersOptions(IEnumerable<Guid>? issueIds = null, IEnumerable<Guid>? workflowStageActionIds = null) : this(null, issueIds, workflowStageActionIds) { }
    /// <summary>
    /// A single issue gets an explicit None grouping, not the inferred Issues.
    /// </summary>
    public FieldsWithPlaceholdersOptions(Guid issueId) : this(GroupingSubject.None, [issueId]) { }

    public GroupingSubject Grouping { get; }
    public IReadOnlyList<Guid> IssueIds { get; }
    public IReadOnlyList<Guid> WorkflowStageActionIds { get; }
  }
}

using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.ModelPartials;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Issue priority from Jira.
/// https://docs.atlassian.com/software/jira/docs/api/REST/7.9.2/#api/2/priority-getPriority
/// </summary>
public class JiraIssuePriorityEF : JiraEntityBase
{
    /// <summary>
    /// Priority name.
    /// </summary>
    public TranslationEF? Name
    {
        get; set;
    }

    /// <summary>
    /// Foreign key of Name. The text itself lives in the TranslationEF record.
    /// </summary>
    public Guid? NameId
    {
        get; set;
    }

    /// <summary>
    /// Priority color.
    /// </summary>
    public string? Color
    {
        get; set;
    }

    /// <summary>
    /// Connected Issue.
    /// </summary>
    public ICollection<IssueEF>? Issue
    {
        // Inverse navigation holding the issues that use this priority. The name is singular but
        // it is a collection.
        get; set;
    }
}

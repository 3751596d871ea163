using Pelbefen.DataAccess.Entities.ModelPartials;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Jira project data.
/// </summary>
public class JiraProjectEF : JiraEntityBase, IDisableModel
{
    /// <summary>
    /// Project name.
    /// </summary>
    public string? Name
    {
        get; set;
    }

    /// <summary>
    /// Project key.
    /// </summary>
    public string? Key
    {
        get; set;
    }

    /// <summary>
    /// Implements IDisableModel. Disabling is a flag on the row.
    /// </summary>
    public bool Disabled
    {
        get; set;
    }

    /// <summary>
    /// Inverse side of JiraIssueStatusEF.JiraProject.
    /// </summary>
    public ICollection<JiraIssueStatusEF>? JiraIssueStatuses
    {
        get; set;
    }
}

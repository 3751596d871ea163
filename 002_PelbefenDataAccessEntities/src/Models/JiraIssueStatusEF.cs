using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.ModelPartials;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Issue status from Jira.
/// https://docs.atlassian.com/software/jira/docs/api/REST/7.9.2/#api/2/status-getStatus
/// </summary>
public class JiraIssueStatusEF : JiraEntityBase
{
    /// <summary>
    /// Status name.
    /// </summary>
    public TranslationEF? Name
    {
        get; set;
    }

    /// <summary>
    /// Foreign key of Name.
    /// </summary>
    public Guid? NameId
    {
        get; set;
    }

    /// <summary>
    /// Status full path name.
    /// </summary>
    public TranslationEF? FullPathName
    {
        get; set;
    }

    /// <summary>
    /// Foreign key of FullPathName.
    /// </summary>
    public Guid? FullPathNameId
    {
        get; set;
    }

    /// <summary>
    /// Refrence identifier of the jira project.
    /// </summary>
    public string? ProjectId
    {
        // The status keeps two project references. ProjectId holds the external string identifier,
        // and JiraProjectId links to the local project row. Nothing here keeps them in step.
        get; set;
    }

    /// <summary>
    /// Reference identifier of the jira project object.
    /// </summary>
    public Guid? JiraProjectId
    {
        get; set;
    }

    /// <summary>
    /// Navigation for JiraProjectId. It is the inverse side of JiraProjectEF.JiraIssueStatuses.
    /// </summary>
    public JiraProjectEF? JiraProject
    {
        get; set;
    }

    /// <summary>
    /// Connected Issue.
    /// </summary>
    public ICollection<IssueEF>? Issue
    {
        get; set;
    }
}

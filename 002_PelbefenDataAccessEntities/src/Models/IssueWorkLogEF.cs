using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.ModelPartials;
using System;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Logged worklog of a <see cref="IssueEF"/> object.
/// </summary>
public class IssueWorkLogEF : HorizonEntityBase, IIssueUpdatingComponent
{
    /// <summary>
    /// Reference identifier of the person who performed the action or service.
    /// </summary>
    public Guid? PersonId
    {
        get; set;
    }

    /// <summary>
    /// The person who performed the action on the issue.
    /// </summary>
    public PersonEF? Person
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the issue <paramref name="Issue"/>.
    /// </summary>
    public Guid IssueId
    {
        // Required key. Unlike PersonId it is a plain Guid, so a work log always points at an
        // issue.
        get; set;
    }

    /// <summary>
    /// The issue object which is completed effort (worklog) with the record of this object.
    /// </summary>
    public IssueEF Issue
    {
        get; set;
    }

    /// <summary>
    /// The date when the worklog records was created.
    /// </summary>
    public DateTime CreatedAt
    {
        get; set;
    }

    /// <summary>
    /// The date of the performed personal activity (service or work time).
    /// </summary>
    public DateTime WorkDate
    {
        get; set;
    }

    /// <summary>
    /// The end of the time interval during which a person worked on a issue. (Check if work is in progress)
    /// </summary>
    public DateTime? WorkStop
    {
        get; set;
    }

    /// <summary>
    /// The actual measured time of the performed personal activity (service or work time) in seconds.
    /// </summary>
    public int WorkTime
    {
        // Seconds stored as int. For example, 1 h 30 min is 5400. An int holds roughly 68 years of
        // seconds.
        get; set;
    }

    /// <summary>
    /// The measured time of the performed personal activity rounded according to the settings of the contract.
    /// This value determines how much should be billed according to the contract. This value is in seconds.
    /// </summary>
    public int WorkTimeToBilling
    {
        // This value can differ from WorkTime. For example, if the contract rounds up to whole
        // hours, 4000 s of WorkTime is billed as 7200.
        get; set;
    }

    /// <summary>
    /// Reference identifier of the organization contract billing rate unit multiplier <paramref name="OrganizationContractBillingRateUnitMultiplier"/>.
    /// </summary>
    public Guid? OrganizationContractBillingRateUnitMultiplierId
    {
        get; set;
    }

    /// <summary>
    /// The organization contract billing rate unit multiplier object.
    /// </summary>
    public OrganizationContractBillingRateUnitMultiplierEF? OrganizationContractBillingRateUnitMultiplier
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the worklog type <paramref name="WorklogType"/>.
    /// </summary>
    public Guid? WorklogTypeId
    {
        // Worklog type and billing multiplier are both optional, so a work log can be billed
        // without either.
        get; set;
    }

    /// <summary>
    /// The worklog type object.
    /// </summary>
    public WorklogTypeEF? WorklogType
    {
        get; set;
    }

    /// <summary>
    /// Patch support for legacy redmine integration.
    /// When integrating a Redmine calendar event, it is possible to automatically assign this worklog to the underlying Issue Id to which it belongs.
    /// </summary>
    public string? RedmineIssueId
    {
        get; set;
    }

    /// <summary>
    /// Patch support for legacy redmine integration.
    /// When integrating a Redmine calendar event, it is possible to automatically assign a unique ID to the worklog.
    /// </summary>
    public string? RedmineTimeEntryId
    {
        get; set;
    }

    /// <summary>
    /// Translated variable length description.
    /// </summary>
    public string? Description
    {
        get; set;
    }

    /// <summary>
    /// Returns the required IssueId widened to Guid? for IIssueUpdatingComponent. For this class
    /// the result is never null.
    /// </summary>
    public Guid? GetIssueId()
    {
        return IssueId;
    }
}

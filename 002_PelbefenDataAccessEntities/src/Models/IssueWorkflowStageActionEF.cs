using System;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

public partial class IssueWorkflowStageActionEF : HorizonEntityBase, IModificationInformation
{
    /// <summary>
    /// Nullable. A null value means no processing date has been recorded for this action.
    /// </summary>
    public DateTime? ProcessingDate
    {
        get; set;
    }

    public Guid? ProcessedByPersonId
    {
        get; set;
    }

    public PersonEF? ProcessedByPerson
    {
        get; set;
    }

    /// <summary>
    /// CreatedDate sits outside the audit region below but is part of the modification information.
    /// It is non-nullable, so a row that never had it set holds DateTime's default rather than
    /// null.
    /// </summary>
    public DateTime CreatedDate
    {
        get; set;
    }

    /// <summary>
    /// CanceledDate and ProcessingDate are independent nullable dates. Nothing in this class
    /// prevents both from being set.
    /// </summary>
    public DateTime? CanceledDate
    {
        get; set;
    }

    /// <summary>
    /// There are three independent ways to name who should process the action: one person, any
    /// member of a user group, or any agent. This class does not stop more than one being set at
    /// once.
    /// </summary>
    public Guid? ToBeProcessById
    {
        get; set;
    }

    public PersonEF? ToBeProcessBy
    {
        get; set;
    }

    public Guid? ToBeProcessByAnyMemberOfUserGroupId
    {
        get; set;
    }

    public UserGroupEF? ToBeProcessByAnyMemberOfUserGroup
    {
        get; set;
    }

    public bool ToBeProcessByAnyAgent
    {
        get; set;
    }

    /// <summary>
    /// IssueId, WorkflowStageActionId and WorkflowStageId are all optional, so an action row can
    /// exist without an issue, stage or stage action link.
    /// </summary>
    public Guid? IssueId
    {
        get; set;
    }

    public IssueEF? Issue
    {
        get; set;
    }

    public Guid? WorkflowStageActionId
    {
        get; set;
    }

    public WorkflowStageActionEF? WorkflowStageAction
    {
        get; set;
    }

    public Guid? WorkflowStageId
    {
        get; set;
    }

    public WorkflowStageEF? WorkflowStage
    {
        get; set;
    }

    #region IUpdatableEntity, IEntityCanBeRemoved

    /// <summary>
    /// The name of the user which created the entity.
    /// </summary>
    public string? CreatedBy
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the user which created the entity.
    /// </summary>
    public Guid? CreatedByUserId
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the user which created the entity.
    /// </summary>
    public UserIdentityEF? CreatedByUser
    {
        get; set;
    }

    /// <summary>
    /// The name of the involved user, who performed the latest operation on the entity.
    /// </summary>
    public string? UpdatedBy
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the involved user.
    /// Which latest updated the entity <see cref="UpdatedBy"/>
    /// </summary>
    public Guid? UpdatedByUserId
    {
        get; set;
    }

    /// <summary>
    /// The user object which latest updated the entity.
    /// </summary>
    public UserIdentityEF? UpdatedByUser
    {
        get; set;
    }

    /// <summary>
    /// The date when the latest operation was performed on the entity.
    /// </summary>
    public DateTime UpdatedDate
    {
        get; set;
    }

    /// <summary>
    /// The name of the involved user, who removed the entity.
    /// </summary>
    public string? RemovedBy
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the involved user.
    /// Which removed the entity <see cref="RemovedBy"/>
    /// </summary>
    public Guid? RemovedByUserId
    {
        get; set;
    }

    /// <summary>
    /// The user object which removed the entity.
    /// </summary>
    public UserIdentityEF? RemovedByUser
    {
        get; set;
    }

    /// <summary>
    /// The date when the entity was removed. If the value is null,
    /// the entity was not removed.
    /// </summary>
    public DateTime? RemovedDate
    {
        get; set;
    }

    #endregion
}

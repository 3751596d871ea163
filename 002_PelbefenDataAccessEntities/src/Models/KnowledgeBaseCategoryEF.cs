using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.ModelPartials;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

public partial class KnowledgeBaseCategoryEF : HorizonEntityBase, IModificationInformation
{
    /// <summary>
    /// Starts with an empty child set, so children can be added to a new category without a null
    /// check.
    /// </summary>
    public KnowledgeBaseCategoryEF()
    {
        this.InverseParent = new HashSet<KnowledgeBaseCategoryEF>();
    }

    #region defination
    /// <summary>
    /// NameOld and DescriptionOld keep plain-text values next to the translated Name and
    /// Description.
    /// </summary>
    public string? NameOld
    {
        get; set;
    }

    public TranslationEF Name
    {
        get; set;
    }

    /// <summary>
    /// Foreign key of Name. Under #nullable disable the non-nullable look of Name is not enforced,
    /// so a row with a null NameId has no Name.
    /// </summary>
    public Guid? NameId
    {
        get; set;
    }

    public string? DescriptionOld
    {
        get; set;
    }

    public TranslationEF? Description
    {
        get; set;
    }

    /// <summary>
    /// Foreign key of Description.
    /// </summary>
    public Guid? DescriptionId
    {
        get; set;
    }

    /// <summary>
    /// A null ParentId marks a top-level category. Children point back here and are reached through
    /// InverseParent.
    /// </summary>
    public Guid? ParentId
    {
        get; set;
    }

    public KnowledgeBaseCategoryEF Parent { get; set; }

    /// <summary>
    /// Required on every category, root or child. Each one carries its own KnowledgeBaseId rather
    /// than inheriting it from its parent.
    /// </summary>
    public Guid KnowledgeBaseId
    {
        get; set;
    }

    public KnowledgeBaseEF KnowledgeBase { get; set; }

    /// <summary>
    /// Mutálhatósági jelző
    /// </summary>
    public bool System
    {
        get; set;
    }
    #endregion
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
    /// The date when the object was created.
    /// </summary>
    public DateTime CreatedDate
    {
        // Non-nullable here, while KnowledgeBasePostEF keeps CreatedDate nullable.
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

    /// <summary>
    /// Children of this category, the inverse side of Parent. It is virtual, so EF Core
    /// lazy-loading proxies can override it when they are enabled.
    /// </summary>
    public virtual ICollection<KnowledgeBaseCategoryEF> InverseParent { get; set; }
}

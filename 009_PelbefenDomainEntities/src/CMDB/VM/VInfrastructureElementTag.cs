using Pelbefen.Domain.Entities.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.CMDB.VM;

/// <summary>
/// Tags - custom attributes for k/v data mapping
/// </summary>
public class VInfrastructureElementTag : BaseModel
{
    /// <summary>
    /// Each tag gets a new Guid Id when it is created.
    /// </summary>
    public VInfrastructureElementTag()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// AttributeCategoryGUID
    /// </summary>
    public Guid VCategoryId { get; set; }

    public VInfrastructureElementTagCategory VCategory { get; set; }

    /// <summary>
    /// AttributeGUID
    /// </summary>
    public string VIdUrn { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Relations linking this tag to the elements that carry it.
    /// </summary>
    public ICollection<VInfrastructureElementTagRelation> VTagRelation { get; set; }
}

using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

/// <summary>
/// Parameters for a rule action that links configuration items. The pair can be given by type IDs,
/// by CI IDs, or by unique IT-num strings.
/// </summary>
public class CIRelationActionParams
{
    // Id of the CIRelation type that will be used
    public Guid? RelationTypeId { get; set; }

    // general relation data, this when the CIRelation is added by specifying 
    // parentCITypeId and childCITypeId alongside parentCI and childCI
    public Guid? ParentCITypeId { get; set; }
    public Guid? ChildCITypeId { get; set; }

    // relation exactly defined by IDs
    public Guid? ParentCIId { get; set; }
    public Guid? ChildCIId { get; set; }

    // relation exactly defined by unique IT-num
    public string ParentCI { get; set; }
    public string ChildCI { get; set; }

    /// <summary>
    /// Attribute values to set on the created relation.
    /// </summary>
    public List<CIRelationAttributeParams> Attributes { get; set; }
}

/*
 * Pairs an optional issue attribute id with a CIRelationAttribute value.
 */
using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public class CIRelationAttributeParams
{
    public Guid? IssueAttributeId { get; set; }
    public CIRelationAttribute Attribute { get; set; }
}

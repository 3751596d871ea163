/*
 * List query extended with an optional list of rule definition IDs.
 */
using System;
using System.Collections.Generic;

using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;

public class GetRuleDefinitionListInlineListQuery : BaseListQuery
{
    public List<Guid>? RuleDefinitionIds { get; set; }
}

using Pelbefen.Web.DTO.Common;
using System;



namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition;

/// <summary>
/// Lightweight id-and-name form of a rule, for pick lists.
/// </summary>
public class RuleDefinitionListInlineDto : BaseDto
{
    /// <summary>
    /// Identifier of entity
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Name of ruleset
    /// </summary>
    public string Name { get; set; }
}

/*
 * Reporter-organization dictionary update: UpdateConditionCommand plus the replacement list of
 * dictionary values.
 */
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

public class UpdateIssueReporterOrganizationDictionarySLAConditionCommand : UpdateConditionCommand
{
    /// <summary>
    /// [Required] rejects a null list but accepts an empty one.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public List<string> DictionaryValues { get; set; }
}

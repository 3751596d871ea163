/*
 * Condition data with optional PersonIds and a nullable LastAuthorIsSystem flag. Neither property
 * is validated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueLastCategoryChangeAuthorConditionCommand
        : CreateConditionCommand
    {

        public List<Guid> PersonIds { get; set; }
        /// <summary>
        /// Because it is nullable, null stays distinct from an explicit false.
        /// </summary>
        public bool? LastAuthorIsSystem { get; set; }
    }
}

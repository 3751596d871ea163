/*
 * Condition data carrying an optional PersonIds list. No validation attribute applies, so null is
 * accepted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueAuthorManagerConditionCommand
        : CreateConditionCommand
    {

        public List<Guid> PersonIds { get; set; }
    }
}

/*
 * Creates a rule condition that matches relation types: the rule id, the field name to test and
 * the list of accepted relation type ids.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands
{
    public class CreateCIRelationTypeConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        /// <summary>
        /// RequiredAttribute only rejects null for a list, so an empty list still passes this
        /// check.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> CIRelationTypeIds { get; set; }
    }
}

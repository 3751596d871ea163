/*
 * Command data for creating a condition that matches a list of dictionary values given as strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateDictionaryConditionCommand
        : CreateConditionCommand
    {
        /// <summary>
        /// Null fails, but an empty list or blank entries inside it still pass.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<String> DictionaryValues { get; set; }

    }
}

/*
 * Create command for a named condition on a form definition. Name and Operator must be present,
 * and each may hold at most 255 characters.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands
{
    public class CreateFormDefinitionConditionCommand : CreateCommand
    {
        public Guid FormDefinitionId { get; set; }

        /// <summary>
        /// {1} is 255, so an overlong Name yields "The Name shouldn't have more than 255
        /// characters."
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Operator { get; set; }
    }
}

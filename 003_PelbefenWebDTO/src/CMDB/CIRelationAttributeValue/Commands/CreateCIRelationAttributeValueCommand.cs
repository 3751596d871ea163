/*
 * Adds the required CIRelationId of the relation that receives the value to the inherited
 * attribute value creation fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;

namespace Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands
{
    public class CreateCIRelationAttributeValueCommand: AttributeValueForCreationCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid CIRelationId { get; set; }
    }
}

/*
 * Extends the attribute value update command with the required CIRelationId of the relation the
 * value belongs to. The inherited value fields stay as they are.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;

namespace Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands
{
    public class UpdateCIRelationAttributeValueCommand:AttributeValueForUpdateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid CIRelationId { get; set; }
    }
}

/*
 * Carries the relation type id and attribute id of an existing link, both marked Required, on top
 * of UpdateCommand's fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands
{
        public class UpdateCIRelationTypeAttributeCommand : UpdateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid CIRelationTypeId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AttributeId { get; set; }
    }
}

/*
 * Attaches an attribute definition to a relation type, naming both by id and carrying no other
 * data. It holds the same two ids as the update command.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands
{
    public class CreateCIRelationTypeAttributeCommand: CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid CIRelationTypeId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AttributeId { get; set; }
    }
}

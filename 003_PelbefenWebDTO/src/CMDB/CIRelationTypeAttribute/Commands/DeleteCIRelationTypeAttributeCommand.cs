/*
 * Besides DeleteCommand's fields, names the CITypeId and AttributeId of the link. Neither is
 * marked Required.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands
{
    public class DeleteCIRelationTypeAttributeCommand: DeleteCommand
    {
        public Guid CITypeId { get; set; }

        public Guid AttributeId { get; set; }
    }
}

/*
 * Carries the changed parent CI type, child CI type and relation type of an existing permit.
 * Unlike the create command, it takes a single ChildCITypeId and no list.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands
{
    public class UpdateCIRelationPermitCommand : UpdateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid ParentCITypeId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid ChildCITypeId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RelationTypeId { get; set; }
    }
}

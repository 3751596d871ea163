/*
 * Carries a new permit from one parent CI type to child CI types under one relation type.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands
{
    public class CreateCIRelationPermitCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid ParentCITypeId { get; set; }
        /// <summary>
        /// Required fails only when ChildCITypeIds is null, so an empty list passes. The single
        /// ChildCITypeId beside it is not marked Required.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> ChildCITypeIds { get; set; }
        public Guid ChildCITypeId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RelationTypeId { get; set; }
    }
}

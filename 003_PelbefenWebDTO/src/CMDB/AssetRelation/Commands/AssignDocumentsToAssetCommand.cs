/*
 * Links many documents to one asset in a single create command; [Required] rejects a null
 * DocumentIds list but accepts an empty one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetRelation.Commands
{
    public class AssignDocumentsToAssetCommand: CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AssetId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> DocumentIds { get; set; }
    }
}

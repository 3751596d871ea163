/*
 * Delete command for one asset–document link, naming the asset and the document by Guid, with both
 * marked [Required].
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetRelation.Commands
{
    public class RemoveAssignmentDocumentToAssetCommand: DeleteCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AssetId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid DocumentId { get; set; }
    }
}

/*
 * Delete command for one asset–organization link, keyed by AssetId and OrganizationId plus an
 * AssetRelationContext Guid matching the one on the assign command.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetRelation.Commands
{
    public class RemoveAssignmentOrganizationToAssetCommand: DeleteCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AssetId { get; set; }
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid OrganizationId { get; set; }
        public Guid AssetRelationContext { get; set; }
    }
}

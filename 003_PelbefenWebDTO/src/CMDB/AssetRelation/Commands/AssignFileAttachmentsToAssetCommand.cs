/*
 * Attaches a list of file attachments to one asset; validation fails when FileAttachmentIds is
 * null, while an empty list still passes [Required].
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.AssetRelation.Commands
{
    public class AssignFileAttachmentsToAssetCommand: CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AssetId { get; set; }
        [Required(ErrorMessage ="You should fill out a {0}.")]
        public List<Guid> FileAttachmentIds { get; set; }
    }
}

/*
 * Links one file resource to a note by a required id, with an optional expanded object and a
 * ContentAttachment flag.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FileResource;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemNoteAttachment
{
    public class ConfigurationItemNoteAttachmentDto : BaseDto
    {

        public Guid Id { get; set; }
        public Guid ConfigurationItemNoteId { get; set; }
        public FileResourceDto? FileResource { get; set; }
        public Guid FileResourceId { get; set; }

        public bool ContentAttachment { get; set; }
    }
}

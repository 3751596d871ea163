/*
 * Request to add a note to one configuration item, with its content and attachments.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNoteAttachment;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Commands
{
    public class CreateConfigurationItemNoteCommand : CreateCommand
    {
        public Guid ConfigurationItemId { get; set; }
        public string Content { get; set; } = null!;
        /// <summary>
        /// Starts empty, so a note without attachments needs no list from the caller.
        /// </summary>
        public List<ConfigurationItemNoteAttachmentDto> Attachments { get; set; } = new List<ConfigurationItemNoteAttachmentDto>();
    }
}

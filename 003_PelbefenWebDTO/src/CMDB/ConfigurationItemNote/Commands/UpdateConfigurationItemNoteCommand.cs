/*
 * Request to change a note's item link, content and attachments; its fields match the create
 * command.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNoteAttachment;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Commands
{
    public class UpdateConfigurationItemNoteCommand : UpdateCommand
    {
        public Guid ConfigurationItemId { get; set; }
        /// <summary>
        /// Starts null despite its type; Attachments starts as an empty list.
        /// </summary>
        public string Content { get; set; } = null!;
        public List<ConfigurationItemNoteAttachmentDto> Attachments { get; set; } = new List<ConfigurationItemNoteAttachmentDto>();
    }
}

/*
 * Deletes a note; the item id sits beside the inherited DeleteCommand fields.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Commands
{
    public class DeleteConfigurationItemNoteCommand : DeleteCommand
    {
        public Guid ConfigurationItemId { get; set; }
    }
}

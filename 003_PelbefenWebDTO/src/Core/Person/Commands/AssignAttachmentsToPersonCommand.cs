/*
 * Update command attaching file attachments to a person; FileAttachmentIds has no validation
 * attribute and is null unless set.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class AssignAttachmentsToPersonCommand : UpdateCommand
  {
    public Guid PersonId { get; set; }

    public List<Guid> FileAttachmentIds { get; set; }
  }
}

/*
 * Delete command unlinking one file attachment from one person; neither id carries a validation
 * attribute.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class RemoveAttachmentAssignmentToPersonCommand : DeleteCommand
  {
    public Guid PersonId { get; set; }
    public Guid FileAttachmentId { get; set; }
  }
}

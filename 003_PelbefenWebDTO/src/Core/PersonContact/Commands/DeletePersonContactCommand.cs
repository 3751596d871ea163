/*
 * Delete command removing one contact from one person, identified by PersonId and ContactId.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.PersonContact.Commands
{
  public class DeletePersonContactCommand : DeleteCommand
  {
   
    [Required]
    public Guid PersonId { get; set; }

    [Required]
    public Guid ContactId { get; set; }
  }
}

/*
 * Create command that links an existing contact to a person; both Required ids are value-type
 * Guids, so Guid.Empty is not rejected.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.PersonContact.Commands
{
  public class AssignContactToPersonCommand : CreateCommand
  {
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid ContactId { get; set; }

    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid PersonId { get; set; }
  }
}

/*
 * Create command pairing a PersonId with a nested CreateContactCommand describing the new contact.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.PersonContact.Commands
{
  public class CreatePersonContactCommand : CreateCommand
  {
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid PersonId { get; set; }

    /// <summary>
    /// Required here rejects only a null Contact; the attribute itself does not inspect the nested
    /// command's fields.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public CreateContactCommand Contact { get; set; }
  }
}

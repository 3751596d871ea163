/*
 * Update command carrying only the Disabled flag, which is false if not sent.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class UpdatePersonDisabledCommand : UpdateCommand
  {
    public bool Disabled { get; set; }
  }
}

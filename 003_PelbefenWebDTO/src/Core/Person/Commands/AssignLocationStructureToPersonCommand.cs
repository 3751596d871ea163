/*
 * Update command adding only a LocationStructureId; everything else it carries is defined by
 * UpdateCommand.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class AssignLocationStructureToPersonCommand : UpdateCommand
  {
    public Guid LocationStructureId { get; set; }
  }
}

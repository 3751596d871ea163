/*
 * Update command adding only an OrganizationalStructureId; all other data it carries is defined by
 * UpdateCommand.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class AssignOrganizationalStructureToPersonCommand : UpdateCommand
  {
    public Guid OrganizationalStructureId { get; set; }
  }
}

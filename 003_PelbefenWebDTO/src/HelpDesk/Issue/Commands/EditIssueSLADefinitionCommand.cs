/*
 * Update command carrying an optional issue SLA id and an optional definition id.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class EditIssueSLADefinitionCommand : UpdateCommand
{
    public Guid? IssueSLAId { get; set; }
    public Guid? DefinitionId { get; set; }
}

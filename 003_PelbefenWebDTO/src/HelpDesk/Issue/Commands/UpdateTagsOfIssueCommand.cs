/*
 * Update command carrying a list of tag ids. The list has no initializer, so it is null unless
 * set.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class UpdateTagsOfIssueCommand : UpdateCommand
{
    public List<Guid> TagIds { get; set; }
}

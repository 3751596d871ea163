/*
 * Holds the list of tag IDs that a tag-assignment rule action works with.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AssignTagsToIssueActionParams
{
    public List<Guid> Tags { get; set; }

    /// <summary>
    /// Leaves Tags null, so code reading it must handle a missing list.
    /// </summary>
    public AssignTagsToIssueActionParams() { }

    /// <summary>
    /// Keeps the caller's list reference, so later changes to that list show up in Tags.
    /// </summary>
    public AssignTagsToIssueActionParams(List<Guid> tags)
    {
        Tags = tags;
    }
}

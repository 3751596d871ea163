/*
 * Carries new positions for the checklist items of one issue. Each entry pairs an item id with its
 * order index.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands
{
    public class UpdateIssueChecklistItemOrderCommand : Command
    {
        public Guid IssueId { get; set; }
        public List<IssueChecklistItemOrder> OrderedIds { get; set; }
    }

    public class IssueChecklistItemOrder
    {
        public Guid Id { get; set; }
        public int OrderIndex { get; set; }
    }
}

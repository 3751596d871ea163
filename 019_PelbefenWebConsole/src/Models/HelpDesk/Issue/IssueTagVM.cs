/*
 * Joins an issue and a tag by id and also carries their view models; nothing here keeps the ids
 * and objects in step.
 */
using Pelbefen.Web.Console.Models.Core.Tag;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueTagVM
    {
        public Guid Id { get; set; }

        public Guid IssueId { get; set; }

        public IssueVM Issue { get; set; }
        public Guid TagId { get; set; }

        public TagVM Tag { get; set; }

        public IssueTagVM()
        { }
    }
}

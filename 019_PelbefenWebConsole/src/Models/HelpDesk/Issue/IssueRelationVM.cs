/*
 * Defines three plain data holders, each linking an issue (by id and number) to one target: a
 * document, a person, or an assignee group. The target ids are nullable, so a relation can exist
 * without a target, while the issue id cannot be null. AddNext is a flag carried only by the
 * person and group relations.
 */
using Microsoft.VisualBasic;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueDocumentRelationVM
    {
        public Guid IssueId { get; set; }
        public string IssueNumber { get; set; }
        public Guid? DocumentId { get; set; }
        public string DocumentNumber { get; set; }
        public IssueDocumentRelationVM()
        {

        }
    }

    public class IssuePersonRelationVM
    {
        public Guid IssueId { get; set; }
        public string IssueNumber { get; set; }
        public Guid? PersonId { get; set; }
        public string PersonFullName { get; set; }
        public bool AddNext { get; set; }
        public IssuePersonRelationVM()
        {

        }
    }

    public class IssueAssigneeGroupRelationVM
    {
        public Guid IssueId { get; set; }
        public string IssueNumber { get; set; }
        public Guid? AssigneeGroupId { get; set; }
        public string AssigneeGroupName { get; set; }
        /// <summary>
        /// The group relation can also name one person beside the group, and that person is
        /// optional as well.
        /// </summary>
        public Guid? PersonId { get; set; }
        public string PersonFullName { get; set; }
        public bool AddNext { get; set; }
        public IssueAssigneeGroupRelationVM()
        {

        }
    }
}

/*
 * Holds an optional issue id and an optional issue status code, both nullable.
 */
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.Reservation
{
    public class ConflictSchedulerViewModel
    {
        public Guid? IssueId { get; set; }
        public Guid? IssueStatusCode { get; set; }
    }
}

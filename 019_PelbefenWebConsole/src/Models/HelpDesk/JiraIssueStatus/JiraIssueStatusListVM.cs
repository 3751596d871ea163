/*
 * List row for an issue status: an optional key, a name and a full path name.
 */
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.JiraIssueStatus
{
    public class JiraIssueStatusListVM
    {
        public Guid? Id { get; set; }
        public string Name { set; get; }
        public string FullPathName { get; set; }
    }
}

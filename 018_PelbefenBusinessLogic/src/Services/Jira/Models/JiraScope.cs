/*
 * Scope of a status, optionally tied to a project.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models
{
    public class JiraScope
    {
        public string Type { get; set; }
        public JiraProject Project { get; set; }
    }
}

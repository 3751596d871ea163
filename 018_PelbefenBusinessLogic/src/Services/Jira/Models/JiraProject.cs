/*
 * Project reference used inside JiraScope.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models
{
    public class JiraProject
    {
        public string Type { get; set; }
        public string Id { get; set; }
    }
}

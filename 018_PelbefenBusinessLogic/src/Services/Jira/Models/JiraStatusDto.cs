/*
 * Deserialization target for a Jira status. Scope links it to a JiraScope and its project.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models
{

    public class JiraStatusDto
    {
        public string Self { get; set; }
        public string Description { get; set; }
        public string IconUrl { get; set; }
        public string Name { get; set; }
        public string UntranslatedName { get; set; }
        public string Id { get; set; }
        public JiraScope Scope { get; set; }
    }
}

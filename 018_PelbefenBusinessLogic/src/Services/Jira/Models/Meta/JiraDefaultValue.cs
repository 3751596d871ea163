/*
 * Name and id pair for a default value.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models.Meta
{
    public class JiraDefaultValue
    {
        public string Name { get; set; }
        public string Id { get; set; }
    }
}

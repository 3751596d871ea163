/*
 * Plain deserialization target for a Jira priority, with every value kept as a string.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models
{
    public class JiraPriorityDto
    {

        public string Self { get; set; }
        public string StatusColor { get; set; }
        public string Description { get; set; }
        public string IconUrl { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }

    }
}

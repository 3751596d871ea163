/*
 * Account record whose only constructor takes every value, together with a combined display name.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models.Tempo
{
    public class JiraTempoAccountDto
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string Self { get; set; }
        public string Status { get; set; }
        public bool Global { get; set; }

        public JiraTempoAccountDto(int id, string key, string name, string self, string status, bool global)
        {
            Id = id;
            Key = key;
            Name = name;
            Self = self;
            Status = status;
            Global = global;
        }

        // Property for combined display
        public string FullName => $"{Name} ({Key})";
    }
}

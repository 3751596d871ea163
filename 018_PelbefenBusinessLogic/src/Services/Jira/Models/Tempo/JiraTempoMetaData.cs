/*
 * Paging counts returned with the JiraTempo response lists.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models.Tempo
{
    public class JiraTempoMetadata
    {
        public int Count { get; set; }
        public int Offset { get; set; }
        public int Limit { get; set; }
    }
}

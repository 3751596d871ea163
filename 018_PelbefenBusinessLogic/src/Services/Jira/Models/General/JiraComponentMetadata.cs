/*
 * Metadata nested inside JiraComponent, with all values kept as strings.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models.General
{
    public class JiraComponentMetadata
    {
        public string TypeId { get; set; }
        public string CompassComponentState { get; set; }
        public string CompassComponentVersion { get; set; }
    }
}

/*
 * Shape of a Jira component as deserialized, with its nested metadata.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models.General
{
    public class JiraComponent
    {
        public string Self { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Ari { get; set; }
        public JiraComponentMetadata Metadata { get; set; }
    }
}

/*
 * Project record from the JiraTempo models, with its scope, status and access flags.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models.Tempo
{
    public class JiraTempoProject
    {
        public string Self { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Status { get; set; }
        public JiraTempoScope Scope { get; set; }
        public bool Editable { get; set; }
        public string GeneralAccess { get; set; }
        public bool IsUsingApproval { get; set; }
    }
}

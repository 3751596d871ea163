/*
 * Scope link holding its source reference.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models.Tempo
{
    public class JiraTempoScope
    {
        public string Self { get; set; }
        public JiraTempoSource Source { get; set; }
    }



}

using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// Represents configuration settings for Jira integration
    /// </summary>
    public class JiraConfigurationVM
    {
        /// <summary>
        /// Base URL for the Jira API (format: "https://domain.atlassian.net/rest/api/3" for cloud, 
        /// or "http://server:port/rest/api/2" for server/datacenter)
        /// </summary>
        [Display(Name = "JiraApiBaseUrl")]
        public string JiraApiBaseUrl { get; set; }


        /// <summary>
        /// Username for authentication with Jira API
        /// </summary>
        [Display(Name = "JiraApiUsername")]
        public string JiraApiUsername { get; set; }


        /// <summary>
        /// Password or API token for authentication with Jira API
        /// </summary>
        [Display(Name = "JiraApiPassword")]
        public string JiraApiPassword { get; set; }


        /// <summary>
        /// Bearer token for accessing Tempo API (used for time tracking functionality)
        /// </summary>
        [Display(Name = "TempoBearerToken")]
        public string JiraTempoBearerToken { get; set; }


        /// <summary>
        /// Id of field that describes the time reported in Jira tempo time reports
        /// </summary>
        [Display(Name = "Tempo account field")]
        public string JiraTempoAccountFieldId { get; set; }


        /// <summary>
        /// Determines whether the target Jira deployment is Jira Cloud (true) or Jira Server/Datacenter (false)
        /// </summary>
        [Display(Name = "Deployment type")]
        public bool IsJiraCloud { get; set; } = true;




        /// <summary>
        /// Checks if the Jira configuration is complete and valid
        /// </summary>
        /// <returns>True if the configuration contains all required values, otherwise false</returns>
        public bool IsFullyConfigured()
        {
            // The Tempo token is required only for a cloud deployment; server and datacenter
            // setups need just the URL, user name and password.
            return !string.IsNullOrEmpty(JiraApiBaseUrl) &&
                   !string.IsNullOrEmpty(JiraApiUsername) &&
                   !string.IsNullOrEmpty(JiraApiPassword) &&
                   (!IsJiraCloud || !string.IsNullOrEmpty(JiraTempoBearerToken));
        }
    }
}

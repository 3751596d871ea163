
namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    /// <summary>
    /// Connection settings for importing users from a remote system.
    /// </summary>
    public class ImportUsersFromDeveloperSystemActionParams
    {
        /// <summary>
        /// Base URL for performing Axios requests.
        /// </summary>
        public string BaseUrl { get; set; }

        /// <summary>
        /// API key for performing Axios requests.
        /// </summary>
        public string APIKey { get; set; }

        /// <summary>
        /// API login for performing Axios requests.
        /// </summary>
        public string APILogin { get; set; }

        /// <summary>
        /// API password for performing Axios requests.
        /// </summary>
        public string APIPassword { get; set; }

        /// <summary>
        /// Period type for getting logs.
        /// </summary>
        public int? DateRangePeriodType { get; set; }
        
        /// <summary>
        /// Rule action to run when the import fails; null means none is run.
        /// </summary>
        public Guid? OnErrorActionId { get; set; }

    }
}

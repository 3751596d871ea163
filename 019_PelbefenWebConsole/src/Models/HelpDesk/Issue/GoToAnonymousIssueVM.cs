using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Anonymous portal form: the visitor enters the access key of an issue of the given tenant.
    /// </summary>
    public class GoToAnonymousIssueVM
    {
        public Guid TenantId { get; set; }

        [Display(Name = "Access key")]
        [Required(ErrorMessage = "Access key is required!")]
        public string AccessKey { get; set; }

        public bool KeyIsValid { get; set; }
    }
}

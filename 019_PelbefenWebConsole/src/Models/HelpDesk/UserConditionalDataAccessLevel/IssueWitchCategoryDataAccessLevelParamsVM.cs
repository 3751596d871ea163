/*
 * Stores the issue category settings for the IssueWithCategoryDataAccessLevel type and converts
 * them to and from JSON. Unlike IssueCategoryDataAccessLevelParamsVM, AssignSubjectFromJson here
 * accepts only the object shape written by SubjectToJson.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWitchCategoryDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithCategoryDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Allowed issue categories")]
            public List<Guid?>? AllowedIssueCategories { get; set; }

            [Display(Name = "All categories")]
            public bool AnyCategory { get; set; }

            [Display(Name = "No category")]
            public bool NoCategory { get; set; }
        }

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            this.Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }
    }
}

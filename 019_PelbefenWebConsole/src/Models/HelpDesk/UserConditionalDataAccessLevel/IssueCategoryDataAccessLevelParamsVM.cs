/*
 * Stores the issue category settings for the IssueCategoryDataAccessLevel type and converts them
 * to and from JSON. Reading accepts two shapes, a bare array of ids or an object matching
 * AccessParams, while SubjectToJson only writes the object shape.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueCategoryDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueCategoryDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Granted issue categories")]
            public List<Guid?>? AllowedIssueCategories { get; set; }

            [Display(Name = "All issue categories")]
            public bool AnyIssueCategory { get; set; }
        }

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            try
            {
                // A JSON array such as [null] parses here into a one-item list, with
                // AnyIssueCategory left false. A JSON object cannot become a list, so the
                // deserializer throws and the catch reads it as AccessParams instead.
                var allowedIssueCategories = JsonConvert.DeserializeObject<List<Guid?>>(value);
                this.Params = new AccessParams() { AllowedIssueCategories = allowedIssueCategories };
            }
            catch 
            {
                this.Params = JsonConvert.DeserializeObject<AccessParams>(value);
            }

            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }
    }
}

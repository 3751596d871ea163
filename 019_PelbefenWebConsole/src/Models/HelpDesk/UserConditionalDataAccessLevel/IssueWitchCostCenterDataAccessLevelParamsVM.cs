/*
 * Stores the cost center settings for the IssueWithCostCenterDataAccessLevel type and converts
 * them to and from JSON. SubjectToJson writes Params, and AssignSubjectFromJson replaces it and
 * returns this.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWitchCostCenterDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithCostCenterDataAccessLevel;
        public AccessParams Params { get; set; } = new AccessParams();

        public class AccessParams
        {
            [Display(Name = "Allowed issue cost centers")]
            public List<Guid?>? AllowedIssueCostCenters { get; set; }

            [Display(Name = "No cost centers")]
            public bool NoCostCenter { get; set; }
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

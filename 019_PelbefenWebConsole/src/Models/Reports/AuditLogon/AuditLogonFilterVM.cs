/*
 * Defines the filter for the audit logon report grid: a paged Ajax data source reads 20 rows at a
 * time from the AuditLogon controller's GetAll action, and GetItems offers three fields (entered
 * login, session start time and success flag), each paired with a matching operator set. Both
 * constructors build the operator dictionaries once through GenerateOperators. The localized
 * constructor stores the report localizer before that call, since the like-operator label and the
 * field labels in GetItems read it.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.Console.Models.Core.AuditLogon;

namespace Pelbefen.Web.Console.Models.Reports.AuditLogon
{
    public class AuditLogonFilterVM : FilterVM<AuditLogonVM>
    {
        /// <summary>
        /// Report localizer for the field labels in GetItems; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private IStringLocalizer _localizer;
        private IStringLocalizer _sharedLocalizer;

        Dictionary<string, string> DateOperators;
        Dictionary<string, string> TimeOperators;
        Dictionary<string, string> DropDownOperators;
        Dictionary<string, string> StringOperators;
        Dictionary<string, string> BitOperators;
        Dictionary<string, string> NumberOperators;
        Dictionary<string, string> likeOperators;

        List<FilterItem> attributeValueItems;

        public AuditLogonFilterVM() : base("FilterAuditLogon")
        {

            DataSource = new AjaxDataSource(
              readAction: "GetAll",
              readController: "AuditLogon",
              pageSize: 20);
            GenerateOperators();

        }
        /// <summary>
        /// The key defaults to the name the parameterless constructor passes, so a caller can give
        /// the same filter another key.
        /// </summary>
        public AuditLogonFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, string key = "FilterAuditLogon") : base(key)
        {
           
            DataSource = new AjaxDataSource(
              readAction: "GetAll",
              readController: "AuditLogon",
              pageSize: 20);
            // Set before GenerateOperators runs, because that method reads _localizer for the
            // like-operator label, while the other operator texts come from the shared localizer
            // passed as its argument.
            _localizer = localizer;
            _sharedLocalizer = sharedlocalizer;

            GenerateOperators(sharedlocalizer);

        }

        public override IEnumerable<FilterItem> GetItems()
        {
            // Each item carries a key, a localized label, a type name and its operator set; the
            // boolean item uses the bit operators, and the string item uses the merged
            // string-and-null set.
            yield return new FilterItem($"HorizonFilter.AuditLogon.EnteredLogin", _localizer["Entered login"].Value, "string", StringOperators)
           ;
            yield return new FilterItem($"HorizonFilter.AuditLogon.SessionStartTime", _localizer["Session start time"].Value, "date", DateOperators)
           ;
            yield return new FilterItem($"HorizonFilter.AuditLogon.IsSuccesfull", _localizer["Is succesfull"].Value, "boolean", BitOperators)
           ;
        }
        /// <summary>
        /// Called from the parameterless constructor with _localizer unset, so the like-operator
        /// label falls back to its key there.
        /// </summary>
        private void GenerateOperators(IStringLocalizer localizer = null)
        {
            this.DateOperators = FilterOperators.GetDateOperators(localizer);
            this.TimeOperators = FilterOperators.GetTimeOperators(localizer);
            this.DropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            this.BitOperators = FilterOperators.GetBitOperators(localizer);
            this.NumberOperators = FilterOperators.GetNumberOperators(localizer);

            // String fields also get the null-check operators: both sets are concatenated and
            // rebuilt as one dictionary, and ToDictionary throws if a key appears in both.
            this.StringOperators = FilterOperators.GetStringOperators(localizer).
              Concat(FilterOperators.GetNullOperators(localizer)).ToDictionary(k=> k.Key, v=> v.Value);

            this.likeOperators = new Dictionary<string, string>()
            {
                ["eq"] = _localizer?["Like"].Value ?? "Like"
            };
        }
    }
}

/*
 * Defines the filter used to build conditions on a task path connection, offering exit code,
 * standard output and standard error as fields. The constructor sets an empty Ajax data source and
 * keeps the first localizer for field labels and the Like label. It passes the shared localizer on
 * to build the operator tables.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath
{
    public class AgentTaskPathConnectionConditionVM : FilterVM<AgentTaskPathConditionVM>
    {
        /// <summary>
        /// Operator tables that map operator keys to localized labels; GenerateOperators fills all
        /// of them once, during construction.
        /// </summary>
        Dictionary<string, string> DateOperators;
        Dictionary<string, string> TimeOperators;
        Dictionary<string, string> DropDownOperators;
        Dictionary<string, string> StringOperators;
        Dictionary<string, string> BitOperators;
        Dictionary<string, string> NumberOperators;
        Dictionary<string, string> likeOperators;
        IStringLocalizer _localizer;

        public AgentTaskPathConnectionConditionVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer)
            : base("AgentTaskPathConnectionCondition")
        {
            DataSource = new AjaxDataSource("", "");
            // _localizer must be assigned before GenerateOperators runs, because the Like table
            // reads its label from it.
            _localizer = localizer;
            GenerateOperators(sharedlocalizer);
        }

        private void GenerateOperators(IStringLocalizer localizer = null)
        {
            DateOperators = FilterOperators.GetDateOperators(localizer);
            TimeOperators = FilterOperators.GetTimeOperators(localizer);
            DropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            BitOperators = FilterOperators.GetBitOperators(localizer);
            NumberOperators = FilterOperators.GetNumberOperators(localizer);
            // String fields accept both the string and the null operators. ToDictionary throws if
            // the two sets share a key.
            StringOperators = FilterOperators.GetStringOperators(localizer).Concat(FilterOperators.GetNullOperators(localizer)).ToDictionary();
            likeOperators = new Dictionary<string, string> { { "eq", _localizer["Like"] } };
        }

        /// <summary>
        /// Each item pairs a field key with its localized label, a data type and the operator table
        /// it accepts.
        /// </summary>
        public override IEnumerable<FilterItem> GetItems()
        {
            yield return new FilterItem("ExitCode", _localizer["Exit code"], "number", NumberOperators);
            yield return new FilterItem("StdOut", _localizer["Standard output"], "string", StringOperators);
            yield return new FilterItem("StdErr", _localizer["Standard error"], "string", StringOperators);
        }
    }
}

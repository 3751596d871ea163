/*
 * Row type for the history grid that adds nothing to the inherited history fields.
 */
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem
{
    public class ConfigurationItemHistoryVM : ObjectHistortInlineVM
    {
        public ConfigurationItemHistoryVM() { }
    }
}

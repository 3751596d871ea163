/*
 * Base for view model builders, keeping the localizer that subclasses use for translated labels.
 */
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Helpers
{
    public class BaseVMBuilder
    {
        protected IStringLocalizer _localizer;
        public BaseVMBuilder(IStringLocalizer localizer)
        {
            _localizer = localizer;
        }
    }
}

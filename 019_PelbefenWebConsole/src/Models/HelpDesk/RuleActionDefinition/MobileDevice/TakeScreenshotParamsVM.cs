/*
 * Parameter model for the mobile screenshot action. It has no fields, so a stored definition is
 * identified by MDTakeScreenshot alone.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.MobileDevice
{
    public class TakeScreenshotParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.MDTakeScreenshot;
            }
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            // Returns a TakeScreenshotParamsVM typed as the base class.
            return JsonConvert.DeserializeObject<TakeScreenshotParamsVM>(value);
        }
    }
}

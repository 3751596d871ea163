/*
 * Carries the settings of a product-installation action through ITMActionParams: an
 * InstallationTarget string, the ProductIds to install, and a flag for using the products
 * associated with the issue.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class InstallProductsActionParams : ITMActionParams
    {
        public string InstallationTarget { get; set; }
        public List<Guid> ProductIds { get; set; }
        public bool ProductsAssociatedWithIssue { get; set; }
    }
}

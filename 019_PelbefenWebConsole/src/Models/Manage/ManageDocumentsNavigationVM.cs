/*
 * Builds the navigation tiles for the document-management area, filtered by the current user's
 * permissions. The constructor checks eight permission codes in a fixed order and appends one
 * block for each code the user holds. The list's order therefore follows the order of the checks,
 * and the list is empty, not null, when no code is held. Each block pairs a localized, upper-cased
 * label with an icon, one shared colour and a controller/action target.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using System.Collections.Generic;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Models.Manage
{
    public class ManageDocumentsNavigationVM
    {
        /// <summary>
        /// Set only by the constructor; although the type is nullable, the property is never null
        /// after construction.
        /// </summary>
        public List<NavigationBlockVM>? Blocks { get; private set; }

        public ManageDocumentsNavigationVM(IStringLocalizer localizer, ClaimsPrincipal user)
        {
            Blocks = new List<NavigationBlockVM>();

            // Each check stands alone, so holding one permission neither needs nor hides another
            // tile. Each label is looked up through the localizer and then upper-cased with the
            // current culture's rules.
            if (user.HasPermission(PermissionCode.AccessToPreviewDocumentList))
                Blocks.Add(new NavigationBlockVM { Icon = "fas fa-file-alt", IconColor = new (185, 19, 105), Text = localizer["Documents"].Value.ToUpper(), ControllerName = "Documents", ControllerActionName = "Index" });
            
            if (user.HasPermission(PermissionCode.AccessToPreviewDocumentTypeList))
                Blocks.Add(new NavigationBlockVM { Icon = "fas fa-file", IconColor = new (185, 19, 105), Text = localizer["Document types"].Value.ToUpper(), ControllerName = "DocumentTypes", ControllerActionName = "Index" });
            
            if (user.HasPermission(PermissionCode.AccessToPreviewDocumentAttributeList))
                Blocks.Add(new NavigationBlockVM { Icon = "fas fa-files-medical", IconColor = new (185, 19, 105), Text = localizer["Attributes"].Value.ToUpper(), ControllerName = "DocumentAttributes", ControllerActionName = "Index" });
            
            if (user.HasPermission(PermissionCode.AccessToPreviewDocumentFormDefinitionList))
                Blocks.Add(new NavigationBlockVM { Icon = "fas fa-file-spreadsheet", IconColor = new (185, 19, 105), Text = localizer["Document Forms"].Value.ToUpper(), ControllerName = "DocumentFormDefinitions", ControllerActionName = "Index" });
            
            // The rule and action tiles also carry route data naming the asset-management module,
            // besides the controller and action.
            if (user.HasPermission(PermissionCode.AccessToPreviewDocumentRuleDefinitionList))
                Blocks.Add(new NavigationBlockVM { Icon = "fad fa-project-diagram", IconColor = new (185, 19, 105), Text = localizer["Rules"].Value.ToUpper(), ControllerName = "RuleDefinitions", ControllerActionName = "Index", RouteData = new { Module = MHModule.AssetManagement } });
            
            if (user.HasPermission(PermissionCode.AccessToPreviewDocumentRuleActionDefinitionList))
                Blocks.Add(new NavigationBlockVM { Icon = "far fa-location", IconColor = new (185, 19, 105), Text = localizer["Actions"].Value.ToUpper(), ControllerName = "RuleActionDefinitions", ControllerActionName = "Index", RouteData = new { Module = MHModule.AssetManagement } });
            
            // Printouts are gated by the client protocol-list permission rather than a document
            // permission, and their route data adds a protocol data type to the module.
            if (user.HasPermission(PermissionCode.ClientFullAccessToProtocolList))
                Blocks.Add(new NavigationBlockVM { Icon = "far fa-file-signature", IconColor = new (185, 19, 105), Text = localizer["Printouts"].Value.ToUpper(), ControllerName = "ProtocolDefinitions", ControllerActionName = "Index", RouteData = new { Module = MHModule.AssetManagement, DataType = ProtocolDataType.AssetHistory } });

            if (user.HasPermission(PermissionCode.FullAccessToCRUContracts))
                Blocks.Add(new NavigationBlockVM { Icon = "far fa-file-contract", IconColor = new (185, 19, 105), Text = localizer["CRU Contracts"].Value.ToUpper(), ControllerName = "CRUContracts", ControllerActionName = "Index" });
        }
    }
}

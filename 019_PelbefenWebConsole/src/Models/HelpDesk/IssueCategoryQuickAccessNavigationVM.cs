/*
 * Builds quick-access tiles for issue categories the current user has used. Each tile opens a
 * new-issue modal through client script instead of a controller link.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Others;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text.Encodings.Web;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.HelpDesk
{
    public class IssueCategoryQuickAccessNavigationVM
    {

        public List<NavigationBlockVM> Blocks { get; private set; }

        public IssueCategoryQuickAccessNavigationVM(ClaimsPrincipal user, ApiContext context)
        {
            int localLimit = 6;

            Blocks = new List<NavigationBlockVM>();

            // Waits on the call through Result. It passes the user's id and a limit of 6, and the
            // returned order becomes the tile order.
            var relevants = context.Issues.GetIssueCategoriesUsedbyUser(user.GetId(), localLimit).Result.ToList();

            foreach (var icat in relevants)
            {
                // Empty controller names leave the click to JavascriptOnClick. Only the name is
                // JavaScript-encoded, and a null name becomes an empty string. The id and system
                // category code are inserted as their ToString text.
                Blocks.Add(new NavigationBlockVM
                {
                    Icon = icat.Icon,
                    IconColor = new RGB(185, 19, 105),
                    Text = icat.NameTranslated,
                    ControllerName = "",
                    ControllerActionName = "",
                    JavascriptOnClick = "var issuesCommon=new IssuesCommon(); issuesCommon.crateNewModalImpl('"+icat.Id.ToString() +"', '"+ icat.SystemCategoryCode.ToString() +"', '"+ JavaScriptEncoder.Default.Encode(icat.NameTranslated ?? "") + "');"


                });
            }
        }
    }
}

/*
 * Holds named RouteOptions entries in a dictionary that the constructor creates empty, next to the
 * constant name Routes.
 */
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models
{
    public class RoutingOptions
    {
        public const string Routes = "Routing";

        public RoutingOptions()
        {
            CustomRoutes = new Dictionary<string, RouteOptions>();
        }
        public Dictionary<string, RouteOptions> CustomRoutes { get; set; }
    }
}

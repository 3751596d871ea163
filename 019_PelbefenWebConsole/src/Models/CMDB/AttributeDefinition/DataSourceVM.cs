/*
 * Holds an action name, a controller name and a route values object.
 */
namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class DataSourceVM
    {
        public string ActionName { get; set; }
        public string ControllerName { get; set; }
        public object RouteData { get; set; }
    }
}

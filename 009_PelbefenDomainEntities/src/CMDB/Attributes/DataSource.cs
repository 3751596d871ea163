/*
 * Names a controller action and route data; AttributeDefinition creates an empty one by default.
 */
namespace Pelbefen.Domain.Entities.CMDB.Attributes
{
    public class DataSource
    {
        public string ActionName { get; set; }
        public string ControllerName { get; set; }
        public object RouteData { get; set; }

    }
}

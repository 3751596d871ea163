/*
 * Names a controller and an action plus optional route data. RouteData is typed as object, so it
 * is serialized by its runtime type.
 */
using Pelbefen.Web.DTO.Common;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition
{
    public class DataSourceDto : BaseDto
    {
        public string ActionName { get; set; }
        public string ControllerName { get; set; }
        public object? RouteData { get; set; }
    }

}

/*
 * Data-source descriptors for view components. AjaxDataSource describes server reads by action and
 * controller, with route values and a page size; LocalDataSource holds an in-memory list.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource
{
    public class AjaxDataSource : DataSource
    {
        public AjaxDataSource(string readAction, string readController, object routeData = null, int pageSize = 0)
            : base()
        {
            ReadAction = readAction;
            ReadController = readController;
            RouteData = new ExpandoObject();
            PageSize = pageSize;

            if (routeData == null) return;

            // Copies each public property of routeData, typically an anonymous object, into the
            // expando, so new { id = 5 } gives RouteData.id = 5; TryAdd skips names that are
            // already present.
            var d = routeData.GetType().GetProperties()
                        .ToDictionary(k => k.Name, v => v.GetValue(routeData));

            foreach (var kvp in d)
            {
                RouteData.TryAdd(kvp.Key, kvp.Value);
            }
        }

        public int PageSize { get; set; }
        public string ReadAction { get; set; }
        public string ReadController { get; set; }
        public ExpandoObject RouteData { get; set; }
    }

    public abstract class DataSource
    {
        protected DataSource()
        {
        }
    }

    public class LocalDataSource : DataSource
    {
        public LocalDataSource(IEnumerable<object> data)
        {
            // Enumerates once and keeps a copy, so later changes to the source sequence are not
            // seen.
            Data = data.ToList();
        }

        public List<object> Data { get; }
    }
}

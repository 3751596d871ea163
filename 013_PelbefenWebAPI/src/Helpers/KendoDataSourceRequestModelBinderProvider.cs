/*
 * Hands out the Kendo binder only when the bound type is exactly DataSourceRequest; returning null
 * lets MVC ask the next registered provider.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Pelbefen.Web.API.Helpers
{
    public class KendoDataSourceRequestModelBinderProvider : IModelBinderProvider
    {
        public IModelBinder GetBinder(ModelBinderProviderContext context)
        {
            if (context.Metadata.ModelType == typeof(DataSourceRequest))
            {
                return new KendoDataSourceRequestModelBinder();
            }
            return null;
        }
    }
}

/*
 * Supplies the DataFilter binder for List<DataFilter> only as a top-level parameter with no
 * container metadata, so such a list inside another model goes to other binders.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Shared.DataFilters;
using System.Collections.Generic;

namespace Pelbefen.Web.API.Helpers
{
    public class UIViewDataFiltersModelBinderProvider : IModelBinderProvider
    {
        public UIViewDataFiltersModelBinderProvider() { }
        public IModelBinder GetBinder(ModelBinderProviderContext context)
        {
            if (context.Metadata.ModelType == typeof(List<DataFilter>) && context.Metadata.ContainerMetadata == null)
            {
                return new UIViewDataFiltersModelBinder();
            }
            return null;
        }
    }
}

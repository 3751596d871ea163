using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;

namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// Picks <see cref="UIViewDataFiltersModelBinder"/> for top-level List&lt;UIViewDataFilterVM&gt; action
/// parameters (customFilters); properties nested in other models keep their own binding.
/// </summary>
public class UIViewDataFiltersModelBinderProvider : IModelBinderProvider
{
    public IModelBinder? GetBinder(ModelBinderProviderContext context)
    {
        if (context.Metadata.ModelType == typeof(List<UIViewDataFilterVM>) && context.Metadata.ContainerMetadata == null)
        {
            return new UIViewDataFiltersModelBinder();
        }
        return null;
    }
}

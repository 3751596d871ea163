using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;

namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// Reads the repeated values of the parameter (e.g. customFilters) shaped "[key, value]" or "(key, value)"
/// (the grids send the filter key and its filter string) into view-data filter view models; keys
/// that name no filter are left out.
/// </summary>
public class UIViewDataFiltersModelBinder : IModelBinder
{
    public Task BindModelAsync(ModelBindingContext bindingContext)
    {
        var filters = new List<UIViewDataFilterVM>();
        var values = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
        foreach (var item in values)
        {
            if (string.IsNullOrEmpty(item) || item.Length < 2)
            {
                continue;
            }
            // Drops the enclosing brackets and splits at the first comma; the value keeps later commas.
            var inner = item.Substring(1, item.Length - 2);
            var comma = inner.IndexOf(',');
            if (comma < 0)
            {
                continue;
            }
            var filter = UIViewDataFilterVM.CreateFromKeyValue(inner.Substring(0, comma).Trim(), inner.Substring(comma + 1).Trim());
            if (filter != null)
            {
                filters.Add(filter);
            }
        }

        bindingContext.Result = ModelBindingResult.Success(filters);
        return Task.CompletedTask;
    }
}

/*
 * Binds a list of DataFilter objects from the customFilters query values, each expected as a
 * wrapped key,value pair.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.Web.API.Helpers
{
    public class UIViewDataFiltersModelBinder : IModelBinder
    {
        public UIViewDataFiltersModelBinder() { }

        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var filters = new Dictionary<string, string>();

            // When customFilters is absent the default pair has no values, so no filters result.
            var q = bindingContext.ActionContext.HttpContext.Request.Query.FirstOrDefault(q => q.Key == "customFilters");

            foreach (var item in q.Value)
            {
                // Drops the first and last characters and splits at the first comma: "(status,
                // open)" gives key "status" and value "open"; with no comma the key is empty and
                // the whole inner text becomes the value.
                var iOut = new string(item.ToString().Skip(1).Take(item.ToString().Length - 2).ToArray());
                var i = iOut.IndexOf(',');
                var kOut = new string(iOut.Take(i).ToArray()).Trim();
                var vOut = new string(iOut.Skip(i + 1).ToArray()).Trim();
                // A repeated key makes Dictionary.Add throw.
                filters.Add(kOut, vOut);
            }
            var filtersNew = filters.Select(kv => DataFilter.CreateFromKeyValue(kv.Key, kv.Value)).ToList();

            bindingContext.Result = ModelBindingResult.Success(filtersNew);
            return Task.CompletedTask;
        }
    }
}

/*
 * Model binder that takes the raw value sent under the model's name and turns it into the target
 * type by parsing it as JSON with Newtonsoft.Json.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;

namespace Pelbefen.Web.API.Helpers;

public class JsonModelBinder : IModelBinder
{
    public Task BindModelAsync(ModelBindingContext bindingContext)
    {
        if (bindingContext == null)
        {
            throw new ArgumentNullException(nameof(bindingContext));
        }

        var valueProviderResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
        if (valueProviderResult != ValueProviderResult.None)
        {
            bindingContext.ModelState.SetModelValue(bindingContext.ModelName, valueProviderResult);

            var valueAsString = valueProviderResult.FirstValue;

            var model = JsonConvert.DeserializeObject(valueAsString, bindingContext.ModelType);
            // A missing value, or JSON that parses to null such as the literal null, leaves Result
            // unset, so binding counts as failed instead of binding null.
            if (model != null)
            {
                bindingContext.Result = ModelBindingResult.Success(model);
                return Task.CompletedTask;
            }
        }

        return Task.CompletedTask;
    }
}

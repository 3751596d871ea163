/*
 * Binds a model declared as a base or abstract type by reading a "Type" value posted beside it,
 * such as "Item.Type" for model name "Item", and resolving it to a concrete type. It then hands
 * the binding to the complex-type binder the provider prepared for that type and copies that
 * binder's result back. A missing type name, or one that does not resolve or was not prepared,
 * leaves the binding failed.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;

namespace Pelbefen.Web.Console.Helpers;

public class AbstractModelBinder : IModelBinder
{
    private readonly IDictionary<Type, ComplexTypeModelBinder> modelBuilderByType;
    private readonly IModelMetadataProvider modelMetadataProvider;

    public AbstractModelBinder(IDictionary<Type, ComplexTypeModelBinder> modelBuilderByType, IModelMetadataProvider modelMetadataProvider)
    {
        this.modelBuilderByType = modelBuilderByType ?? throw new System.ArgumentNullException(nameof(modelBuilderByType));
        this.modelMetadataProvider = modelMetadataProvider ?? throw new System.ArgumentNullException(nameof(modelMetadataProvider));
    }
    public async System.Threading.Tasks.Task BindModelAsync(ModelBindingContext bindingContext)
    {
        // Get Value
        var type = bindingContext.ValueProvider.GetValue(ModelNames.CreatePropertyModelName(bindingContext.ModelName, "Type")).FirstValue;
        if (type != null)
        {
            // Type.GetType returns null for names it cannot resolve, which falls through to the
            // failed result below.
            var valueType = System.Type.GetType(type);
            if (valueType != null && modelBuilderByType.TryGetValue(valueType, out var modelBuilder))
            {
                // A fresh context with the concrete type's metadata lets the inner binder see the
                // subtype's properties, while reusing the model name keeps the same field
                // prefixes.
                var subTypeModelBindingContext = DefaultModelBindingContext.CreateBindingContext(bindingContext.ActionContext, bindingContext.ValueProvider, modelMetadataProvider.GetMetadataForType(valueType), null, bindingContext.ModelName);
                await modelBuilder.BindModelAsync(subTypeModelBindingContext);
                bindingContext.Result = subTypeModelBindingContext.Result;
                return;
            }
        }
        bindingContext.Result = ModelBindingResult.Failed();
    }
}

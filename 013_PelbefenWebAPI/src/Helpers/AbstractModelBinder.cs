/*
 * Binds a parameter declared as a base type by reading a sibling "Type" value, resolving it to a
 * concrete class and handing the work to the complex-type binder prepared for that class. The map
 * of binders comes from AbstractModelBinderProvider, which builds one entry per concrete subclass.
 * Any missing, unresolvable or unmapped type yields a failed binding result.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;

namespace Pelbefen.Web.API.Helpers
{

    public class AbstractModelBinder : IModelBinder
    {
        /// <summary>
        /// Keyed by concrete type. Only types present here can be bound, so a Type value naming any
        /// other class fails.
        /// </summary>
        private readonly IDictionary<Type, ComplexTypeModelBinder> modelBuilderByType;
        private readonly IModelMetadataProvider modelMetadataProvider;

        public AbstractModelBinder(IDictionary<Type, ComplexTypeModelBinder> modelBuilderByType, IModelMetadataProvider modelMetadataProvider)
        {
            this.modelBuilderByType = modelBuilderByType ?? throw new ArgumentNullException(nameof(modelBuilderByType));
            this.modelMetadataProvider = modelMetadataProvider ?? throw new ArgumentNullException(nameof(modelMetadataProvider));
        }

        public async Task BindModelAsync(ModelBindingContext bindingContext)
        {
            // For model name "item" this reads "item.Type". For an empty model name it reads just
            // "Type".
            ValueProviderResult typeValueResult = bindingContext.ValueProvider.GetValue(ModelNames.CreatePropertyModelName(bindingContext.ModelName, "Type"));

            if (typeValueResult.FirstValue != null)
            {
                // A name that is not assembly-qualified is looked up only in the calling assembly
                // and the core library. Otherwise null comes back and the code falls through to
                // the failed result.
                Type? concreteType = Type.GetType(typeValueResult.FirstValue);

                if (concreteType != null && this.modelBuilderByType.TryGetValue(concreteType, out ComplexTypeModelBinder? modelBinder))
                {
                    // Reuse the original binding context and add it to the concrete type model
                    ModelBindingContext concreteModelBindingContext = DefaultModelBindingContext.CreateBindingContext(
                      bindingContext.ActionContext,
                      bindingContext.ValueProvider,
                      this.modelMetadataProvider.GetMetadataForType(concreteType),
                      null,
                      bindingContext.ModelName);

                    // Do the binding and set the result
                    await modelBinder.BindModelAsync(concreteModelBindingContext);
                    bindingContext.Result = concreteModelBindingContext.Result;

                    return;
                }
            }

            // Reached when the Type value is absent, cannot be resolved, or has no prepared
            // binder.
            bindingContext.Result = ModelBindingResult.Failed();

            return;
        }
    }
}

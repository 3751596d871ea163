/*
 * Supplies AbstractModelBinder only for parameters that name it as their binder type. It scans the
 * exported types of the Startup assembly for non-abstract classes whose direct base is the
 * parameter's type, prepares a ComplexTypeModelBinder for each, and passes them all in one map.
 * For every other parameter it returns null so other providers are tried.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;
using Microsoft.Extensions.Logging;
using System.Reflection;

namespace Pelbefen.Web.API.Helpers
{

    public class AbstractModelBinderProvider : IModelBinderProvider
    {
        private readonly ILoggerFactory loggerFactory;

        public AbstractModelBinderProvider(ILoggerFactory loggerFactory) => this.loggerFactory = loggerFactory;

        public IModelBinder? GetBinder(ModelBinderProviderContext context)
        {
            if (context.BindingInfo.BinderType == typeof(AbstractModelBinder))
            {
                Type baseType = context.Metadata.ModelType;
                Assembly asm = typeof(Startup).Assembly;

                // Create a binding for each concrete type
                List<Type> types = asm.GetExportedTypes()
                  .Where(t => t.BaseType?.Equals(baseType) == true)
                  .Where(t => t.IsAbstract == false)
                  .ToList();

                Dictionary<Type, ComplexTypeModelBinder> modelBuilderByType = [];

                foreach (Type type in types)
                {
                    Dictionary<ModelMetadata, IModelBinder> propertyBinders = [];
                    ModelMetadata modelMetadata = context.MetadataProvider.GetMetadataForType(type);

                    foreach (ModelMetadata property in modelMetadata.Properties)
                    {
                        // Each property's binder comes from the provider chain, so nested
                        // properties bind the regular way.
                        propertyBinders.Add(property, context.CreateBinder(property));
                    }

                    // Adding a type twice would throw, but the scan yields each exported type
                    // once.
                    modelBuilderByType.Add(type, new ComplexTypeModelBinder(propertyBinders, this.loggerFactory));
                }

                return new AbstractModelBinder(modelBuilderByType, context.MetadataProvider);
            }

            return null;
        }
    }
}

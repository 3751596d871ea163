/*
 * Supplies the polymorphic binder only for parameters whose binding info names AbstractModelBinder
 * as binder type; other parameters get null so later providers are asked. For a matching parameter
 * it finds every concrete subtype of the declared type and builds one complex-type binder per
 * subtype from per-property binders, then hands the whole map to a single AbstractModelBinder.
 */
using System.Linq;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;

namespace Pelbefen.Web.Console.Helpers;

public class AbstractModelBinderProvider : Microsoft.AspNetCore.Mvc.ModelBinding.IModelBinderProvider
{
    private readonly Microsoft.Extensions.Logging.ILoggerFactory loggerFactory;

    public AbstractModelBinderProvider(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory)
    {
        this.loggerFactory = loggerFactory;
    }

    public IModelBinder? GetBinder(ModelBinderProviderContext context)
    {
        if (context.BindingInfo.BinderType == typeof(AbstractModelBinder))
        {
            var baseType = context.Metadata.ModelType;
            var baseAssembly = typeof(Startup).Assembly;

            // Only the exported types of the assembly containing Startup are scanned, and the
            // declared type itself is included when it is not abstract.
            var valueTypes = baseAssembly.GetExportedTypes()
                .Where(t => baseType.IsAssignableFrom(t))
                .Where(t => !t.IsAbstract)
                .ToList();

            var dic = new Dictionary<Type, ComplexTypeModelBinder>();
            foreach (var valueType in valueTypes)
            {
                var subDic = new Dictionary<ModelMetadata, IModelBinder>();
                var subMetadata = context.MetadataProvider.GetMetadataForType(valueType);
                foreach (var subProp in subMetadata.Properties)
                {
                    // CreateBinder runs each property through the full provider chain, so nested
                    // properties get whatever binder the application normally uses for their
                    // types.
                    subDic.Add(subProp, context.CreateBinder(subProp));
                }
                dic.Add(valueType, new ComplexTypeModelBinder(subDic, loggerFactory));
            }
            return new AbstractModelBinder(dic, context.MetadataProvider);
        }
        return null;
    }
}

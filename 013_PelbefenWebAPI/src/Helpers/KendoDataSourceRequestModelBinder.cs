/*
 * Builds a Kendo DataSourceRequest from the request's value providers by reading the standard
 * Kendo parameter keys for sorting, paging, grouping, filtering and aggregates.
 * CreateDataSourceRequest starts from a default request and fills each property only when its key
 * is present and converts to the expected type, with Page read only when it parses as an int;
 * BindModelAsync wraps the result. Absent keys leave their property at the DataSourceRequest
 * default.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.Infrastructure;
using Kendo.Mvc;
using Kendo.Mvc.UI;

namespace Pelbefen.Web.API.Helpers
{
    public class KendoDataSourceRequestModelBinder : IModelBinder
    {
        /// <summary>
        /// Creates the specified <see cref="DataSourceRequest"/> instance and binds it to the request data.
        /// </summary>
        /// <param name="bindingContext">
        /// The context, which holds the information for the model and could be used to get the value from the <see cref="IValueProvider"/>.
        /// </param>
        public virtual Task BindModelAsync(ModelBindingContext bindingContext)
        {
            // Binding always reports success: a request with none of the Kendo keys still yields a
            // default DataSourceRequest, never an unbound model.
            var request = CreateDataSourceRequest(bindingContext.ModelMetadata, bindingContext.ValueProvider, bindingContext.ModelName);

            bindingContext.Result = ModelBindingResult.Success(request);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads the first value for the key, converts it to T and hands it to the setter callback;
        /// a missing key or a conversion that yields null leaves the target untouched.
        /// </summary>
        private static void TryGetValue<T>(ModelMetadata modelMetadata, IValueProvider valueProvider, string modelName, string key, Action<T> action)
        {
            var value = valueProvider.GetValue(key);
            if (value.FirstValue != null)
            {
                object convertedValue = value.ConvertValueTo(typeof(T));
                if (convertedValue != null)
                {
                    action((T)convertedValue);
                }
            }
        }

        /// <summary>
        /// Guards page reading: a page value like "abc" fails int.TryParse, so Page keeps its
        /// default instead of being passed to conversion.
        /// </summary>
        private static bool ShouldTryGetPageValue(IValueProvider valueProvider)
        {
            var providerResult = valueProvider.GetValue(DataSourceRequestUrlParameters.Page);
            return providerResult.FirstValue != null && int.TryParse(providerResult.FirstValue, out _);
        }

        public static DataSourceRequest CreateDataSourceRequest(ModelMetadata modelMetadata, IValueProvider valueProvider, string modelName)
        {
            var request = new DataSourceRequest();

            // Sort, group and aggregate strings are parsed by Kendo's descriptor serializer; each
            // lambda writes into the captured request instance.
            TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.Sort, (string sort) =>
            {
                request.Sorts = DataSourceDescriptorSerializer.Deserialize<SortDescriptor>(sort);
            });

            if (ShouldTryGetPageValue(valueProvider))
            {
                TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.Page, (int currentPage) =>
                {
                    request.Page = currentPage;
                });
            }

            // PageSize, Skip and Take get no numeric pre-check like Page; they rely on
            // ConvertValueTo alone.
            TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.PageSize, (int pageSize) =>
            {
                request.PageSize = pageSize;
            });

            TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.GroupPaging, (bool groupPaging) =>
            {
                request.GroupPaging = groupPaging;
            });

            TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.IncludeSubGroupCount, (bool includeSubGroupCount) =>
            {
                request.IncludeSubGroupCount = includeSubGroupCount;
            });

            TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.Skip, (int skip) =>
            {
                request.Skip = skip;
            });

            TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.Take, (int take) =>
            {
                request.Take = take;
            });

            // The filter expression goes through FilterDescriptorFactory, not the descriptor
            // serializer used for sort, group and aggregates.
            TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.Filter, (string filter) =>
            {
                request.Filters = FilterDescriptorFactory.Create(filter);
            });

            TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.Group, (string group) =>
            {
                request.Groups = DataSourceDescriptorSerializer.Deserialize<GroupDescriptor>(group);
            });

            TryGetValue(modelMetadata, valueProvider, modelName, DataSourceRequestUrlParameters.Aggregates, (string aggregates) =>
            {
                request.Aggregates = DataSourceDescriptorSerializer.Deserialize<AggregateDescriptor>(aggregates);
            });

            return request;
        }
    }
}

// Stands in for Kendo.Mvc.UI.DataSourceRequestModelBinder (Telerik UI for ASP.NET Core).
using System.Globalization;
using Kendo.Mvc.Infrastructure;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Kendo.Mvc.UI;

/// <summary>
/// Reads the grid's parameters from the value providers (query string, form, route). A missing
/// or unreadable number keeps its default; a missing sort, filter or group list is empty.
/// </summary>
public class DataSourceRequestModelBinder : IModelBinder
{
    public Task BindModelAsync(ModelBindingContext bindingContext)
    {
        ArgumentNullException.ThrowIfNull(bindingContext);

        var valueProvider = bindingContext.ValueProvider;
        // Lists with nothing posted for them are bound empty, not null.
        var request = new DataSourceRequest
        {
            Sorts = new List<SortDescriptor>(),
            Filters = new List<IFilterDescriptor>(),
            Groups = new List<GroupDescriptor>(),
        };

        var sort = Read(valueProvider, DataSourceRequestUrlParameters.Sort);
        if (!string.IsNullOrEmpty(sort))
        {
            request.Sorts = DataSourceDescriptorSerializer.Deserialize<SortDescriptor>(sort);
        }

        if (int.TryParse(Read(valueProvider, DataSourceRequestUrlParameters.Page), NumberStyles.Integer, CultureInfo.InvariantCulture, out var page))
        {
            request.Page = page;
        }

        if (int.TryParse(Read(valueProvider, DataSourceRequestUrlParameters.PageSize), NumberStyles.Integer, CultureInfo.InvariantCulture, out var pageSize))
        {
            request.PageSize = pageSize;
        }

        if (int.TryParse(Read(valueProvider, DataSourceRequestUrlParameters.Skip), NumberStyles.Integer, CultureInfo.InvariantCulture, out var skip))
        {
            request.Skip = skip;
        }

        if (int.TryParse(Read(valueProvider, DataSourceRequestUrlParameters.Take), NumberStyles.Integer, CultureInfo.InvariantCulture, out var take))
        {
            request.Take = take;
        }

        if (bool.TryParse(Read(valueProvider, DataSourceRequestUrlParameters.GroupPaging), out var groupPaging))
        {
            request.GroupPaging = groupPaging;
        }

        if (bool.TryParse(Read(valueProvider, DataSourceRequestUrlParameters.IncludeSubGroupCount), out var includeSubGroupCount))
        {
            request.IncludeSubGroupCount = includeSubGroupCount;
        }

        var filter = Read(valueProvider, DataSourceRequestUrlParameters.Filter);
        if (!string.IsNullOrEmpty(filter))
        {
            request.Filters = FilterDescriptorFactory.Create(filter);
        }

        var group = Read(valueProvider, DataSourceRequestUrlParameters.Group);
        if (!string.IsNullOrEmpty(group))
        {
            request.Groups = DataSourceDescriptorSerializer.Deserialize<GroupDescriptor>(group);
        }

        var aggregates = Read(valueProvider, DataSourceRequestUrlParameters.Aggregates);
        if (!string.IsNullOrEmpty(aggregates))
        {
            request.Aggregates = DataSourceDescriptorSerializer.Deserialize<AggregateDescriptor>(aggregates);
        }

        bindingContext.Result = ModelBindingResult.Success(request);
        return Task.CompletedTask;
    }

    private static string Read(IValueProvider valueProvider, string key)
    {
        var result = valueProvider.GetValue(key);
        return result == ValueProviderResult.None ? null : result.FirstValue;
    }
}

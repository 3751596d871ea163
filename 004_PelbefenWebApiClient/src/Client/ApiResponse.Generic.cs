/*
 * Wraps a typed response body next to the shared status and metadata, and turns a list body into a
 * grid DataSourceResult. Each conversion builds the row list by mapping, by converting or by using
 * the body as it is. It then runs ApplyStyles to copy per-id CSS class sets from Metadata.Styles
 * onto the rows, and takes Total from Metadata.Paging. A response must therefore have carried a
 * paging block in its envelope before these conversions are used.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Others;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient.Client
{
    public class ApiResponse<T> : ApiResponse
    {
        public ApiResponse(HttpResponseMessage message, T content, IMapper mapper, CommandResult metaData = null)
            : base(message, mapper, metaData)
        {
            this.Content = content;
        }

        public T Content { get; }

        /// <summary>
        /// The conversion reads Content, so converting a null response throws instead of giving
        /// default.
        /// </summary>
        public static implicit operator T(ApiResponse<T> response) => response.Content;

        public DataSourceResult ToDataSourceResult<TViewModel>() where TViewModel : class
        {
            var data1 = this.mapper.Map<List<TViewModel>>(this.Content);

            ApplyStyles(data1);

            return new DataSourceResult
            {
                Data = data1,
                Total = this.Metadata.Paging.Total
            };
        }

        public DataSourceResult ToDataSourceResult<TX, TViewModel>(Func<TX, TViewModel> converter)
        {
            // Content must enumerate TX items; each element is cast to TX, so a body of another
            // element type throws InvalidCastException here.
            var data = ((IEnumerable)this.Content).Cast<object>().Select(obj => converter((TX)obj)).ToList();

            ApplyStyles(data);

            return new DataSourceResult
            {
                Data = data,
                Total = this.Metadata.Paging.Total
            };
        }

        public async Task<DataSourceResult> ToDataSourceResultAsync<TX, TViewModel>(Func<TX, Task<TViewModel>> converter)
        {
            // Task.WhenAll runs all converters at once and keeps results in source order; one
            // failing converter faults the whole call.
            var data = (await Task.WhenAll(((IEnumerable)this.Content).Cast<object>().Select(obj => converter((TX)obj)))).ToList();

            ApplyStyles(data);

            return new DataSourceResult
            {
                Data = data,
                Total = this.Metadata.Paging.Total
            };
        }

        public DataSourceResult ToDataSourceResult()
        {
            IEnumerable list = (IEnumerable)this.Content;
            // Rows are styled in place and the same Content object is returned as Data, so the
            // styles are also visible through Content.
            ApplyStyles(list);
            return new DataSourceResult
            {
                Data = (IEnumerable)this.Content,
                Total = this.Metadata.Paging.Total
            };
        }

        private void ApplyStyles(IEnumerable data)
        {
            if (Metadata.Styles == null || !Metadata.Styles.Any()) return;

            // The whole sequence must be an IEnumerable<IStyled>; covariance lets a List of a
            // styled class pass. Items without a Guid Id, or whose id has no entry, keep their
            // current Styles.
            if (data is IEnumerable<IStyled> list)
            {
                foreach (var item in list)
                {
                    var id = (item as IIdentifiable<Guid>)?.Id;
                    if (id.HasValue && Metadata.Styles.TryGetValue(id.Value, out var classes))
                    {
                        // The class set is copied into a new list, so later changes to the
                        // metadata set do not reach the row.
                        item.Styles = classes.ToList();
                    }
                }
            }
        }
    }
}

using AutoMapper;
using AutoMapper.QueryableExtensions;
using Kendo.Mvc.UI;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {

        private void ApplyDataSourceRequestSort(DataFilterBuilder<AssetEF> filterBuilder, List<AttributeDefinitionEF> attributes)
        {
            var inlineAttributeCodes = SystemAttributeCode.GetInlineAttributeCodes().ToList();

            filterBuilder.AddSortProvider(filter =>
            {
                // The last dot-separated segment of the member must be a Guid, or Guid.Parse
                // throws. For example, "Attributes.<guid>" yields that guid.
                var sortProp = filter.Member.Split(".");
                var attributeCode = sortProp.Last();

                if (inlineAttributeCodes.Contains(Guid.Parse(attributeCode)))
                {
                    // Inline system attributes keep the incoming order.
                    return items => items;
                }

                var definitionId = Guid.Parse(attributeCode);
                // Sorting by the string value is the default when no definition has this code.
                Expression<Func<AssetEF, object>> expression = item => item.AttributeValues.Where(x => x.DefinitionId == definitionId).Select(x => x.StringValue).FirstOrDefault();

                // Code is compared to the raw segment with ordinal, case-sensitive equality, so a
                // Guid written in different casing finds no definition.
                var attribute = attributes.FirstOrDefault(x => x.Code.Equals(attributeCode));
                if (attribute != null)
                {
                    // Each attribute type sorts on the column that stores its value, so numbers
                    // and dates sort by value rather than as text.
                    switch (attribute.AttributeType.Code)
                    {
                        case AttributeTypeCode.String:
                            expression = item => item.AttributeValues.Where(x => x.DefinitionId == definitionId).Select(x => x.StringValue).FirstOrDefault();
                            break;
                        case AttributeTypeCode.Money:
                            expression = item => item.AttributeValues.Where(x => x.DefinitionId == definitionId).Select(x => x.MoneyValue).FirstOrDefault();
                            break;
                        case AttributeTypeCode.MultiValue:
                            expression = item => item.AttributeValues.Where(x => x.DefinitionId == definitionId).Select(x => x.MultiValueLookupValue).FirstOrDefault();
                            break;
                        case AttributeTypeCode.FormulaCalculated:
                            expression = item => item.AttributeValues.Where(x => x.DefinitionId == definitionId).Select(x => x.PriceExpression).FirstOrDefault();
                            break;
                        case AttributeTypeCode.Number:
                            expression = item => item.AttributeValues.Where(x => x.DefinitionId == definitionId).Select(x => x.NumberValue).FirstOrDefault();
                            break;
                        case AttributeTypeCode.DateTime:
                            expression = item => item.AttributeValues.Where(x => x.DefinitionId == definitionId).Select(x => x.DateTimeValue).FirstOrDefault();
                            break;
                        case AttributeTypeCode.AggregateCalculated:
                            expression = item => item.AttributeValues.Where(x => x.DefinitionId == definitionId).Select(x => x.AggregateValue).FirstOrDefault();
                            break;
                        case AttributeTypeCode.Remark:
                            expression = item => item.AttributeValues.Where(x => x.DefinitionId == definitionId).Select(x => x.RemarkValue).FirstOrDefault();
                            break;
                        default:
                            // Attribute types without a matching column leave the order unchanged.
                            return item => item;
                    }
                }

                // Any direction other than "desc", including null, sorts ascending.
                return filter.Dir == "desc" ? items => items.OrderByDescending(expression) : items => items.OrderBy(expression);
            });
        }
    }
}

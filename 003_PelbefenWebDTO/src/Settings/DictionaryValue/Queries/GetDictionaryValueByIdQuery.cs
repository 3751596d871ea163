/*
 * Dictionary value query that adds a tenant Guid to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Settings.DictionaryValue.Queries;

public class GetDictionaryValueByIdQuery : BaseQuery
{
    public Guid TenantId { get; set; }
}

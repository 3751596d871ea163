/*
 * Dictionary value query that adds a tenant Guid and a system value code Guid to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Settings.DictionaryValue.Queries;
public class GetDictionaryValueBySystemCodeQuery : BaseQuery
{
    public Guid TenantId { get; set; }
    public Guid SystemValueCode { get; set; }
}

/*
 * Query for one dictionary definition within a tenant. When ForSelection is set, it can also pass
 * the current choice as one Guid, many Guids, one string or many strings, each optional.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Settings.Dictionary.Queries;

public class GetDictionaryDefinitionQuery : BaseQuery
{
    public Guid TenantId { get; set; }
    public bool ForSelection { get; set; }

    public Guid? SelectedValueId { get; set; }

    public List<Guid>? SelectedValueIds { get; set; }

    public List<String>? SelectedValues { get; set; }

    public String? SelectedValue { get; set; }
}

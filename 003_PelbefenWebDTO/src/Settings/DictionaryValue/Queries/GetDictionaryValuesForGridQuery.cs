/*
 * Grid query over one dictionary definition's values within a tenant. It carries an optional Text
 * and the same optional selected-value fields, by Guid or by string, as
 * GetDictionaryDefinitionQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Settings.DictionaryValue.Queries;
public class GetDictionaryValuesForGridQuery : BaseQuery
{
    public Guid TenantId { get; set; }
    public Guid DictionaryDefinitionId { get; set; }
    public bool ForSelection { get; set; }
    public Guid? SelectedValueId { get; set; }

    public List<Guid>? SelectedValueIds { get; set; }

    public List<String>? SelectedValues { get; set; }

    public String? SelectedValue { get; set; }

    /// <summary>
    /// Nullable, so the grid query may be sent without any text.
    /// </summary>
    public String? Text { get; set; }
}

/*
 * Pairs a configuration item's Id with a list of inline history entries for that item.
 */
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.CMDB.ConfigurationItems
{
    public record AttributeValueChangeItem (Guid ConfigurationItemId, List<ConfigurationItemHistoryInlineDto> History);
}

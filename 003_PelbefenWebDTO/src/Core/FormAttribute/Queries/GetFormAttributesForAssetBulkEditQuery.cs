/*
 * List query for the form attributes used when editing several assets at once, given by their ids.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Queries
{
    public class GetFormAttributesForAssetBulkEditQuery : BaseListQuery
    {
        public List<Guid> AssetIds { get; set; }
    }
}

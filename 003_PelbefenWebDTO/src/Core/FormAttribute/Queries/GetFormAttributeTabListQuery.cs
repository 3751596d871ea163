/*
 * List query for form attribute tabs belonging to any of the given form ids.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Queries
{
    public class GetFormAttributeTabListQuery : BaseListQuery
    {
        public List<Guid> FormIds { get; set; }
    }
}

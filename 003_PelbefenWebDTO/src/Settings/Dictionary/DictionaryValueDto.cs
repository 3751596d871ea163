/*
 * Holds one dictionary entry, with an optional parent id, a sort index, external and system codes,
 * and the groups it applies to.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.Dictionary
{
    public class DictionaryValueDto : BaseDto
    {
        public Guid? Id { get; set; }

        public string Value { get; set; }

        public Guid? ParentId { get; set; }

        public int OrderIndex { get; set; }

        /// <summary>
        /// Hidden entries still appear in selection lists when they are the current selection.
        /// </summary>
        public bool HiddenForSelection { get; set; }

        public string ExternalKey { get; set; }

        public Guid? SystemValueCode { get; set; }

        public List<DictionaryValueUserConditionalGroupDto>? EligibleUserConditionalGroups { get; set; }
    }
}

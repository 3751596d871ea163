/*
 * Joins a dictionary value to a user conditional group, carrying both ids and navigation
 * properties for the two linked objects.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;

namespace Pelbefen.Web.DTO.Settings.Dictionary
{
    public class DictionaryValueUserConditionalGroupDto : BaseDto
    {
        public Guid DictionaryValueId { get; set; }

        public Guid UserConditionalGroupId { get; set; }

        public DictionaryValueDto DictionaryValue { get; set; }

        public UserConditionalGroupDto UserConditionalGroup { get; set; }
    }
}

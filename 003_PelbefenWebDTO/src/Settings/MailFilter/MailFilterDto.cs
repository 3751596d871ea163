/*
 * Returns a stored mail filter: its id, entry text and filter type.
 */
using System;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.MailFilter
{
    public class MailFilterDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Entry { get; set; }

        public MailFilterType FilterType { get; set; }
    }
}

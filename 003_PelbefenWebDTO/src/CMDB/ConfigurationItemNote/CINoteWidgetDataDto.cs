/*
 * A note as shown in a widget: the note fields plus the creator's and last editor's ids, names and
 * dates, and two optional image resource ids.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemNote
{
    public class CINoteWidgetDataDto : BaseDto
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Starts null despite the non-null type; OrderIndex starts at zero.
        /// </summary>
        public string Content { get; set; } = null!;
        public string? ContentPlainText { get; set; }
        public int OrderIndex { get; set; } = 0;

        public Guid ConfigurationItemId { get; set; }

        public Guid? CreatedByUserId { get; set; }
        public string? CreatedByFullName { get; set; }
        public DateTime? CreatedDate { get; set; }
        public Guid? UpdatedByUserId { get; set; }
        public string? UpdatedByFullName { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public Guid? UserIdentityLogoFileResourceId { get; set; }
        public Guid? PersonPhotoFileResourceId { get; set; }
    }
}

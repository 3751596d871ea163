/*
 * A note of one item: its content, an optional plain-text copy, an order index starting at zero,
 * and the owning item's id.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemNote
{
    public class ConfigurationItemNoteDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Content { get; set; } = null!;
        public string? ContentPlainText { get; set; }
        public int OrderIndex { get; set; } = 0;

        public Guid ConfigurationItemId { get; set; }

    }
}

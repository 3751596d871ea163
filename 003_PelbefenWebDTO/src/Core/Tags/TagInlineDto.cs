/*
 * Flat tag entry holding the tag as a string, its id and its color.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Tags;

public class TagInlineDto : BaseDto
{
    public string Color { get; set; }
    public string Tag { get; set; }
    public Guid TagId { get; set; }
}

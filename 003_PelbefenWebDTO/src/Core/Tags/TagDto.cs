/*
 * A tag made of an id, a title and a color string.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Tags;

public class TagDto : BaseDto
{
    public Guid Id { get; set; }

    public string Title { get; set; }

    public string Color { get; set; }
}

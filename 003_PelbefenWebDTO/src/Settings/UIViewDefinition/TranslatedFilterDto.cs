/*
 * Wraps a single translated filter text in a BaseDto-derived shape.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.UIViewDefinition;

public class TranslatedFilterDto : BaseDto
{
    public string Text { get; set; }
}

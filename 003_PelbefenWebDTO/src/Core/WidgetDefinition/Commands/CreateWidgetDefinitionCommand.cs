/*
 * Request to create a widget definition with a type, a free-form parameters string and a title.
 * TitleId must be present, and Title can carry the translation itself.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;
using System;

namespace Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;


public class CreateWidgetDefinitionCommand : CreateCommand
{
    public string Type { get; set; }
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? TitleId { get; set; }
    public TranslationDto Title { get; set; }
    public string Parameters { get; set; }
}

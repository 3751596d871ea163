/*
 * Request to update a widget definition, with the same fields and the same required TitleId rule
 * as the creation request.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
using System;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;


public class UpdateWidgetDefinitionCommand : UpdateCommand
{
    public string Type { get; set; }
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? TitleId { get; set; }
    public TranslationDto Title { get; set; }
    public string Parameters { get; set; }
}

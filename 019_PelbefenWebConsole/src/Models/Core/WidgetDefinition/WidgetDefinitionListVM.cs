/*
 * Row model for the widget definition list, filled from a list DTO. The type is kept as its raw
 * key and is also translated through the localizer. TypeTranslated is left null when the DTO has
 * no type.
 */
using System;

using Pelbefen.Web.DTO.Core.WidgetDefinition;

using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition
{
    public class WidgetDefinitionListVM
    {
        public WidgetDefinitionListVM()
        {
        }

        public WidgetDefinitionListVM(WidgetDefinitionListDto dto, IStringLocalizer localizer)
        {
            Id = dto.Id;
            Title = dto.Title;
            
            Type = dto.Type;
            if (Type != null)
            {
                TypeTranslated = localizer[Type].Value;
            }
        }

        public Guid Id { get; set; }

        public string? Title { get; set; }

        public string? Type { get; set; }
        public string? TypeTranslated { get; set; }


    }
}

/*
 * Read model for one AI prompt definition: a Guid key, the prompt text, and shortcut text and icon
 * strings, on top of BaseDto.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.AI.AIPromptDefinition
{
    public class AIPromptDefinitionDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Text { get; set; }
        public string ShortcutText { get; set; }
        public string ShortcutIcon { get; set; }
    }
}

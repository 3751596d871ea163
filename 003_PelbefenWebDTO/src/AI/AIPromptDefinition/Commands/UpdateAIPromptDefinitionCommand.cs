/*
 * Update input for a prompt definition: UpdateCommand extended with replacement text, shortcut
 * text and icon strings.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AI.AIPromptDefinition.Commands
{
    public class UpdateAIPromptDefinitionCommand: UpdateCommand
    {
        public string Text { get; set; }
        public string ShortcutText { get; set; }
        public string ShortcutIcon { get; set; }
    }
}

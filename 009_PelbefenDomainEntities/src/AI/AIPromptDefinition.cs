using Pelbefen.Domain.Entities.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Domain.Entities.AI
{

    /// <summary>
    /// AIPromptDefinition represents a user-defined prompt for AI tasks, and it includes properties for text, shortcut text, and icon.
    /// </summary>
    public class AIPromptDefinition : BaseModel
    {
        /// <summary>
        /// Text holds the full prompt, and the shortcut fields only control how it is offered.
        /// </summary>
        public string Text { get; set; }
        public string ShortcutText { get; set; }
        public string ShortcutIcon { get; set; }

        public AIPromptDefinition()
        {
            // The id is set on construction, so a prompt has its key before saving.
            this.Id = Guid.NewGuid();
        }
    }
}

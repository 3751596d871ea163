/*
 * Holds one AI prompt definition for the editable dialog view named in the constructor; Required
 * rejects a null, empty or whitespace Text or ShortcutText, while ShortcutIcon may be left empty.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AI.AIPromptDefinition
{
    public class AIPromptDefinitionVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Text")]
        [Required(ErrorMessage = "Text is required!")]
        public string Text { get; set; }

        [Display(Name = "Shortcut text")]
        [Required(ErrorMessage = "Shortcut text is required!")]
        public string ShortcutText { get; set; }

        [Display(Name = "Shortcut icon")]
        public string ShortcutIcon { get; set; }      
      
        public AIPromptDefinitionVM() : base("AIPromptDefinitions/EditableAIPromptDefinitionView") { }
    }
}

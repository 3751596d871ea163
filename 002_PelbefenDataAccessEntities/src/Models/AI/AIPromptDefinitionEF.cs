namespace Pelbefen.DataAccess.Entities.Models.AI;

/// <summary>
/// Row of the AIPromptDefinition table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AIPromptDefinitionEF : HorizonEntityBase
{
    public string Text { get; set; }
    public string ShortcutText { get; set; }
    public string ShortcutIcon { get; set; }
}

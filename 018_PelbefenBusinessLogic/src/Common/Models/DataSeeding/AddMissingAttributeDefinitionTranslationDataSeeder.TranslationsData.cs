namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public partial class AddMissingAttributeDefinitionTranslationDataSeeder
{
    public static partial class TranslationsData
    {
        // The table of attribute label texts per language stands nowhere in the tree: with no
        // known text, a label's missing languages get empty entries.
        static TranslationsData() => All = [];
    }
}

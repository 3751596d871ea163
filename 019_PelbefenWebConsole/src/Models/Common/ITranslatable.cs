/*
 * Lets a model translate itself asynchronously, given a TranslationService to work through.
 */
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;

namespace Pelbefen.Web.Console.Models.Common
{
    public interface ITranslatable
    {
         Task Translate(TranslationService translationService);
    }
}

/*
 * Lets a model write its errors into an MVC ModelStateDictionary, using the given IStringLocalizer
 * for texts.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Common
{
    public interface IErrorModelApplicable
    {
        void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer);
    }
}

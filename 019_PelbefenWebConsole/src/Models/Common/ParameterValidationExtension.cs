    /*
     * Adds the given message to ModelState under the parameter name when the value is null or an
     * empty string; whitespace-only strings and all other values pass.
     */
    using Microsoft.AspNetCore.Mvc.ModelBinding;

    namespace Pelbefen.Web.Console.Models.Common
    {
        public static class ParameterValidationExtension
        {
            public static void ValidateParameter(string parameterName, object parameterValue, ModelStateDictionary modelState, string validationErrorMessage)
            {
                if (parameterValue == null)
                {
                    modelState.AddModelError(parameterName, validationErrorMessage);
                }

                // A null fails this type test, so a null value never gets a second error here.
                if (parameterValue is string str && string.IsNullOrEmpty(str))
                {
                    modelState.AddModelError(parameterName, validationErrorMessage);
                }
            }
        }
    }

/*
 * Action filter that, before each action not called with GET or DELETE, passes request text
 * through HtmlSanitizer.SanitizeHtmlMail. String arguments bound from the body are replaced in
 * ActionArguments; other arguments are walked by reflection and their string members overwritten
 * in place, recursing into collections and class-typed properties up to MAX_DEPTH levels.
 * SanitizeIgnore on an argument's type or on a property excludes it, and any failure in the walk
 * is rethrown with the filter's name prefixed.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Utilities.Others;
using Pelbefen.Shared;
using System.Reflection;

namespace Pelbefen.Web.API.Helpers
{
    public class SanitizeRequestFilter : IActionFilter
    {
        private const int MAX_DEPTH = 50; // Bezpieczny limit głębokości rekurencji

        public void OnActionExecuting(ActionExecutingContext context)
        {
            // Compared case-insensitively, so "GET" and "get" both skip sanitizing.
            if (context.HttpContext.Request.Method.Equals("get", StringComparison.OrdinalIgnoreCase) || context.HttpContext.Request.Method.Equals("delete", StringComparison.OrdinalIgnoreCase)) return;

            int processedObjects = 0; // Inicjalizacja licznika przetworzonych obiektów
            foreach (var key in context.ActionArguments.Keys.ToList())
            {
                var arg = context.ActionArguments[key];
                if (arg == null) continue;

                var type = arg.GetType();
                // Looks at the argument's runtime type, so an ignored type is skipped together
                // with all its nested members.
                var ignore = type.GetCustomAttribute<SanitizeIgnoreAttribute>();
                if (ignore != null) continue;

                if (arg is string argStr)
                {
                    // Only a string read from the request body is replaced; query, route and form
                    // strings are passed through as before.
                    if (context.ActionDescriptor.Parameters.Any(p => p.Name == key && p.BindingInfo?.BindingSource == BindingSource.Body))
                    {
                        context.ActionArguments[key] = HtmlSanitizer.SanitizeHtmlMail(argStr);
                    }
                    continue;
                }

                processedObjects = 0;

                TrySanitizeObject(arg, processedObjects);
            }
        }

        public void OnActionExecuted(ActionExecutedContext context) { }

        /// <summary>
        /// Only the original message survives, prefixed with the filter name; the new exception
        /// carries no inner exception.
        /// </summary>
        private void TrySanitizeObject(object obj, int processedObjects)
        {
            try
            {
                SanitizeObject(obj, processedObjects);
            }
            catch (Exception ex)
            {
                throw new Exception($"[SanitizeRequestFilter] {ex.Message}");
            }
        }

        private void SanitizeObject(object obj, int processedObjects)
        {
            // processedObjects is passed by value, so it counts depth along one recursion path,
            // not objects in total: a top-level call gets 0, its children 1, and a call arriving
            // with 51 returns at once, so 51 levels are walked.
            if (obj == null || processedObjects > MAX_DEPTH) return;
            processedObjects++;

            // Obsługa stringów (bezpośrednia sanityzacja)
            if (obj is string str)
            {
                obj = HtmlSanitizer.SanitizeHtmlMail(str);
                return;
            }

            // Obsługa kolekcji
            if (obj is System.Collections.IEnumerable enumerable)
            {
                // The string test above has to come first, since a string is itself IEnumerable
                // and would otherwise be walked as characters; each element here is visited one
                // level deeper.
                foreach (var item in enumerable)
                {
                    SanitizeObject(item, processedObjects);
                }
                return;
            }

            // Obsługa obiektów i ich właściwości
            var properties = obj.GetType().GetProperties();
            foreach (var property in properties)
            {
                // Sprawdzanie atrybutu SanitizeIgnore
                var sanitizeIgnoreAttribute = property.GetCustomAttribute<SanitizeIgnoreAttribute>();
                if (sanitizeIgnoreAttribute != null) continue;


                // Przetwarzanie właściwości typu string
                if (property.CanRead && property.CanWrite && property.PropertyType == typeof(string))
                {
                    // String properties need both a getter and a setter; null or empty values are
                    // left as they are.
                    var value = (string)property.GetValue(obj);
                    if (!string.IsNullOrEmpty(value))
                    {
                        var sanitizedValue = HtmlSanitizer.SanitizeHtmlMail(value);
                        property.SetValue(obj, sanitizedValue);
                    }
                }
                if (property.CanRead && property.PropertyType == typeof(List<AttributeValueForManipulationDto>))
                {
                    var value = (List<AttributeValueForManipulationDto>)property.GetValue(obj, null);
                    if (value == null) continue;
                    foreach (var item in value)
                    {
                        item.StringValue = HtmlSanitizer.SanitizeHtmlMail(item.StringValue);
                    }
                    property.SetValue(obj, value);
                }
                if (property.CanRead && property.PropertyType == typeof(List<string>))
                {
                    var value = (List<string>)property.GetValue(obj, null);
                    if (value == null) continue;
                    // Strings in the list are not changed in place; a new sanitized list is built
                    // and set back on the property.
                    value = value.Select(x => HtmlSanitizer.SanitizeHtmlMail(x)).ToList();
                    property.SetValue(obj, value);
                }
                // Rekurencyjne przetwarzanie dla zagnieżdżonych klas
                if (property.CanRead && property.PropertyType.IsClass)
                {
                    // Strings and lists are classes too, so they also reach this branch and are
                    // walked again one level deeper.
                    var nestedObj = property.GetValue(obj);
                    if (nestedObj != null)
                    {
                        SanitizeObject(nestedObj, processedObjects);
                    }
                }
            }
        }
    }
}

/*
 * A reflection helper that lists an object's public string properties whose current value reaches
 * a given length.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelbefen.BusinessLogic.Tools
{
    static class ReflectionHelpper
    {
        /// <summary>
        /// Only properties declared as string are checked, and null or empty values are skipped.
        /// The test is &gt;=, so with a limit of 10 a value of exactly 10 characters is included.
        /// </summary>
        public static List<PropertyInfo> GetPropertiesWithLengthGreaterThan(this object obj, int limit)
        {
            List<PropertyInfo> properties = new List<PropertyInfo>();

            foreach (var property in obj.GetType().GetProperties())
            {
                if (property.PropertyType == typeof(string))
                {
                    var value = property.GetValue(obj, null) as string;

                    if (!String.IsNullOrEmpty(value) && value.Length >= limit)
                    {
                        properties.Add(property);
                    }
                }
            }

            return properties;
        }
    }
}

/*
 * Turns CSV text into rows of fields, treating both semicolon and comma as separators.
 */
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Text.Json;

namespace Pelbefen.BusinessLogic.Tools
{
    public static class ImportHelper
    {
        public static string[][] GetImportCSVFileContent(string content)
		{
			// Splitting on both '\n' and '\r' and dropping empty entries handles CRLF line endings
			// and blank lines. Quotes are not parsed, so the text a,"b,c" yields three fields.
			return content.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).ToList().Select(x => x.Split(new char[] { ';', ',' })).ToArray();
		}
    }
}

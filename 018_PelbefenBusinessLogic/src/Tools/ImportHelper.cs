using CsvHelper;
using CsvHelper.Configuration;
using ICSharpCode.SharpZipLib.Zip;
using iText.IO.Font;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using OfficeOpenXml;
using Pelbefen.BusinessLogic.Exceptions;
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
			return content.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).ToList().Select(x => x.Split(new char[] { ';', ',' })).ToArray();
		}
    }
}

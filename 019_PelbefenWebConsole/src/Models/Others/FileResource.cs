/*
 * View models for showing files and navigation tiles. FileResourceVM copies a FileResourceDto,
 * URL-encodes its name and classifies the file by ContentType. The IsImage, IsPdf and IsText flags
 * are computed from ContentType and left out of JSON. RGB is a plain byte colour used by
 * NavigationBlockVM tiles.
 */
namespace Pelbefen.Web.Console.Models.Others
{
    using Pelbefen.Shared.Helpdesk;
    using FastReport.Web;
    using Pelbefen.Web.DTO.Core.FileResource;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json.Serialization;
    using System.Web;

    public class FileResourceVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string EncodedName { get; set; }
        public string ContentType { get; set; }
        public int ContentLength { get; set; }
        public IssueAttachmentSource AttachmentSource { get; set; }
        [JsonIgnore]
        public bool IsImage => isImage();
        [JsonIgnore]
        public bool IsPdf => isPdf();
        [JsonIgnore]
        public bool IsText => isText();

        /// <summary>
        /// The comparison is case-sensitive, so "image/png" matches but "IMAGE/PNG" does not. A
        /// null ContentType gives false.
        /// </summary>
        public bool isImage()
        {
            return ContentType?.StartsWith("image") ?? false;
        }
        /// <summary>
        /// This is an exact, case-sensitive match, so "Application/PDF" returns false.
        /// </summary>
        public bool isPdf()
        {
            return ContentType?.Equals("application/pdf") ?? false;
        }
        /// <summary>
        /// Unlike isImage and isPdf, every check here ignores case. Any "text/" prefix is accepted,
        /// so "TEXT/Markdown" returns true. The only other type accepted is application/json, so
        /// "application/xml" returns false.
        /// </summary>
        public bool isText()
        {
            if (string.IsNullOrWhiteSpace(ContentType))
            {
                return false;
            }

            // Sprawdź precyzyjnie popularne typy
            return ContentType.Equals("text/plain", StringComparison.OrdinalIgnoreCase) ||
                   ContentType.Equals("text/html", StringComparison.OrdinalIgnoreCase) ||
                   ContentType.Equals("text/css", StringComparison.OrdinalIgnoreCase) ||
                   ContentType.Equals("text/csv", StringComparison.OrdinalIgnoreCase) ||
                   ContentType.Equals("application/json", StringComparison.OrdinalIgnoreCase) ||
                   // Pozwól na każdy typ zaczynający się od "text/"
                   ContentType.StartsWith("text/", StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// HttpUtility.UrlEncode encodes a space as "+", so "my file.pdf" becomes "my+file.pdf".
        /// AttachmentSource is not set here and keeps its default value.
        /// </summary>
        public FileResourceVM(FileResourceDto f)
        {
            Id = f.Id;
            Name = f.Name;
            EncodedName = HttpUtility.UrlEncode(f.Name);
            ContentType = f.ContentType;
            ContentLength = f.ContentLength;
        }
        public FileResourceVM()
        {

        }
    }
    public struct RGB
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public RGB(byte r, byte g, byte b)
        {
            R = r; G = g; B = b;
        }
    }


    public class NavigationBlockVM
    {
        public string Icon { get; set; }
        public RGB IconColor { get; set; }
        public string Text { get; set; }
        public string ControllerName { get; set; }
        public string ControllerActionName { get; set; }
        public object RouteData { get; set; }
        public string JavascriptOnClick { get; set; }
        public NavigationBlockVM()
        {

        }
        /// <summary>
        /// RouteData and JavascriptOnClick are not set here and stay null until assigned.
        /// </summary>
        public NavigationBlockVM(
            string icon,
            RGB iconColor,
            string text,
            string controllerName,
            string controllerActionName
            )
        {
            Icon = icon;
            IconColor = iconColor;
            Text = text;
            ControllerName = controllerName;
            ControllerActionName = controllerActionName;
        }
    }
}

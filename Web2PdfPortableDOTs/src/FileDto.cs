/*
 * Describes one file entry: its source, HTML content, title, timestamps and option flags, plus the
 * inherited Guid Id.
 */
using System;

namespace Web2Pdf.Portable.DOTs
{
    /// <summary>
    /// File Info
    /// </summary>
    public class FileDto : Identity
    {
        /// <summary>
        /// Source
        /// </summary>
        public String Source { get; set; }
        public string HtmlContent { get; set; }
        public String Title { get; set; }
        public DateTime Uploaded { get; set; }
        /// <summary>
        /// ConvertedDate, DeleteDate and Errors may be null to mean no value, while Uploaded cannot
        /// be null.
        /// </summary>
        public DateTime? ConvertedDate { get; set; }
        public DateTime? DeleteDate { get; set; }
        public int PdfOptions { get; set; }
        public int? Errors { get; set; }
        public bool SendMeByEmail { get; set; }
        public FileDto()
        {
        }

    } // Cls: FileDto
}

using System;

namespace Web2Pdf.Portable.DOTs
{
    /// <summary>
    /// License Info
    /// </summary>
    public class License : Identity
    {
        /// <summary>
        /// ActiveFrom
        /// </summary>
        public DateTime? ActiveFrom { get; set; }
        /// <summary>
        /// ActiveTo
        /// </summary>
        public DateTime? ActiveTo { get; set; }

        /// <summary>
        /// Both dates start null, unlike AccountDto, where they cannot be null.
        /// </summary>
        public License()
        {
        }
    } // Cls: License
}

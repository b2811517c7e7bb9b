/*
 * Base type supplying the public Guid Id field used by the account, file and license types.
 */
using System;

namespace Web2Pdf.Portable.DOTs
{
    public class Identity
    {
        public Guid Id;
    }
}

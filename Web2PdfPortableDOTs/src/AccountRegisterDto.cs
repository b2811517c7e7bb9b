/*
 * Extends the account data with a Password string only; every other member comes from AccountDto.
 */
using System;

namespace Web2Pdf.Portable.DOTs
{
    public class AccountRegisterDto : AccountDto
    {
        /// <summary>
        /// Password
        /// </summary>
        public String Password { get; set; }
        public AccountRegisterDto()
        {
        }

    } // Cls: AccountRegisterDto
}

/*
 * Account data held as settable properties, with the Guid Id inherited from Identity;
 * AccountRegisterDto builds on it.
 */
using System;

namespace Web2Pdf.Portable.DOTs
{
    public class AccountDto : Identity
    {
        /// <summary>
        /// FullName
        /// </summary>
        public String FullName { get; set; }
        public DateTime ActiveFrom { get; set; }
        public DateTime ActiveTo { get; set; }
        /// <summary>
        /// Unlike ActiveFrom and ActiveTo, BuyDate is nullable, so an unset purchase date is null.
        /// </summary>
        public DateTime? BuyDate { get; set; }
        public String BuyId { get; set; }
        public String Email { get; set; }
        public String Lang { get; set; }
        public String Promo { get; set; }
        public int DeleteTime { get; set; }
        public int ServiceTime { get; set; }
        public bool IsBuy { get; set; }
        public AccountDto()
        {
        }
    } // Cls: AccountDto
}

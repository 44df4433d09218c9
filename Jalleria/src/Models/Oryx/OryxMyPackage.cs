/*
 * Links a package to a person and an account, with validity dates, price, discount, installments
 * and the package details. TypePackage -1 makes IndexVisible true and Visible false, and any other
 * value gives the reverse, so exactly one of them is true.
 */
using System;

namespace Jalleria.Models.Oryx
{
    public class OryxMyPackage
    {
        public string PersonId { get; set; }
        public int TypePackage { get; set; }
        public string ObjectData { get; set; }
        public string AccountId { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateTo { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public int Installments { get; set; }
        public bool IndexVisible
        {
            get
            {
                return TypePackage == -1;
            }
        }
        public bool Visible
        {
            get
            {
                return TypePackage != -1;
            }
        }
        public OryxPackage Package { get; set; }
        public string Status { get; set; }
        public bool IsActive
        {
            get
            {
                // Status "N" or "O" counts as active and "R" counts as canceled; any other status,
                // null included, is neither.
                return Status == "N" || Status == "O";
            }
        }
        public bool IsCanceled
        {
            get
            {
                return Status == "R";
            }
        }
    }
}

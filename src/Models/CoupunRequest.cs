/*
 * Shapes a coupon submission. SubmitCouponRequest sends a paxtoken, a program code and a list of
 * Couponcode items, and SubmitMSRDSRCouponRequest adds a username and an otp. SubmitCouponResponse
 * wraps the resulting SubmitCoupon, with its product list, balance and status flags.
 */
using System.Collections.Generic;

namespace DormeDex.Models
{
    public class Couponcode
    {
        public string productcode { get; set; }
        /// <summary>
        /// Points travel as text here, unlike balancepoints, which is an int.
        /// </summary>
        public string points { get; set; }
    }

    public class SubmitCouponResponse
    {
        public SubmitCoupon values { get; set; }
        public bool success { get; set; }
    }

    public class SubmitCoupon
    {
        public List<Couponcode> products { get; set; }
        public int balancepoints { get; set; }
        public bool Eligibility { get; set; }
        public bool ScratchedStatus { get; set; }
        public bool Result { get; set; }
    }

    public class SubmitCouponRequest
    {
        public string paxtoken { get; set; }
        public string programcode { get; set; }
        public List<Couponcode> productcode { get; set; }
    }

    public class SubmitMSRDSRCouponRequest
    {
        public string paxtoken { get; set; }
        public string programcode { get; set; }
        public List<Couponcode> productcode { get; set; }
        public string username { get; set; }
        public string otp { get; set; }
    }

}

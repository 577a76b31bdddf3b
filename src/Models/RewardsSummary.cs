/*
 * Wraps awarded, balance and redeemed point totals, all held as strings, with a success flag.
 */
namespace DormeDex.Models
{
    public class AccountSummary
    {
        public bool success { get; set; }
        public Account values { get; set; }
    }

    public class Account
    {
        public string AwardedPoints { get; set; }
        public string BalancePoints { get; set; }
        public string RedeemedPoints { get; set; }
    }

}

/*
 * Pairs a success flag with a RedeemUser payload.
 */
namespace DormeDex.Models;

public class ValidateUser
{
    public RedeemUser values { get; set; }
    public bool success { get; set; }
}

/*
 * Holds the forgot-password reply. Newtonsoft.Json attributes bind its three members to JSON keys
 * with the same lowercase names, and values arrives as a plain string.
 */
namespace DormeDex.Models
{
    public class ForgotPasswordModel
    {
        public class forgotPasswordResponse
        {   
            [Newtonsoft.Json.JsonProperty("success")]
            public bool success { get; set; }
            [Newtonsoft.Json.JsonProperty("error")]
            public string error { get; set; }
            [Newtonsoft.Json.JsonProperty("values")]
            public string values { get; set; }
        }
    }
}

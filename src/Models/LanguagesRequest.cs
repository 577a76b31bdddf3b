/*
 * Languages pairs a culture with its language name, and LanguageRequest sends a chosen culture
 * with a participant id and a paxtoken.
 */
namespace DormeDex.Models
{
    public class Languages
    {
        public string culture { get; set; }
        public string language { get; set; }
    }

    public class LanguageRequest
    {
        public string culture { get; set; }
        public string participantId { get; set; }
        public string paxtoken { get; set; }
    }
}

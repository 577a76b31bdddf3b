/*
 * Keeps session values that pages and services set and read across screens, plus the relative
 * paths the app appends to BaseAPIUrl for each backend call. The static properties have no locking
 * and no reset, so each holds whatever was last assigned until the process ends. Reference-typed
 * ones start null, and the counters and ids start at zero. Query templates are filled by position
 * with string.Format, while templates with no placeholders are used as they stand.
 */
using System;
using System.Collections.Generic;
using DormeDex.Models;

namespace DormeDex.Constants
{
    /// <summary>
    /// App-wide state shared by the pages and services, and the REST endpoint templates.
    /// </summary>
    public static class AppConstants
    {
        /// <summary>
        /// Null until some caller assigns it, so code that reads it earlier must expect null.
        /// </summary>
        public static Root Profile { get; set; }
        public static string LoginUserName { get; set; }
        /// <summary>
        /// Counters start at zero and change only by assignment; nothing here keeps them in step
        /// with the server.
        /// </summary>
        public static int NotificationCount { get; set; }
        public static int CartCount { get; set; }
        public static int SurveyId { get; set; }
        /// <summary>
        /// Ids are ints that go into templates as numbers: LanguageId 2 fills languageid={1} in
        /// GetSurveyMainQuestion.
        /// </summary>
        public static int LanguageId { get; set; }
        public static List<Language> LanguageList { get; set; }
        public static Survey SurveyDetails { get; set; }
        public static string ScannedCoupon { get; set; }

        /// <summary>
        /// Each template keeps the placeholder order of its callers' string.Format.
        /// </summary>
        public static class ApiUrl
        {
            /// <summary>
            /// The backend's address comes from DORMEDEX_API_URL; the default is the server in stubs/Server.
            /// </summary>
            public static string BaseAPIUrl => Environment.GetEnvironmentVariable("DORMEDEX_API_URL") ?? "http://127.0.0.1:5080/api/";

            public const string Login = "login";
            public const string Logout = "logout";
            public const string forgotPassword = "forgotpassword";
            public const string changePassword = "changepassword";
            public const string UpdatePassword = "updatepassword";
            public const string requestOTP = "requestotp";
            public const string ValidateOTP = "validateotp";
            public const string GetUserProfile = "userprofile?paxtoken={0}&username={1}&programcode={2}";
            public const string RegisterNotificationDevice = "registernotificationdevice";
            public const string UpdateCulture = "updateculture";
            public const string GetSurveyStatus = "surveystatus?paxtoken={0}&programcode={1}";
            public const string ParticipantLoginTerms = "participantloginterms";
            /// <summary>
            /// For example, string.Format(GetSurveyMainQuestion, "T", 2, 5, "P") gives
            /// surveymainquestion?paxtoken=T&amp;languageid=2&amp;surveyid=5&amp;programcode=P.
            /// </summary>
            public const string GetSurveyMainQuestion = "surveymainquestion?paxtoken={0}&languageid={1}&surveyid={2}&programcode={3}";
            /// <summary>
            /// Language id comes last here, at {4}, not second as in GetSurveyMainQuestion, so
            /// arguments copied between the two calls land in the wrong fields.
            /// </summary>
            public const string GetSurveySubQuestion = "surveysubquestion?paxtoken={0}&choiceid={1}&surveyid={2}&programcode={3}&languageid={4}";
            public const string SubmitSurvey = "submitsurvey";
            public const string GetTermsConditionContent = "termsconditioncontent?paxtoken={0}&programcode={1}&identifier={2}";

            public const string Dashboard = "dashboard?paxtoken={0}&programcode={1}";
            /// <summary>
            /// Username comes before program code here and in GetUserProfile, GetReborerProfile,
            /// EditProfile and GetLastVisit, but after it in GetEarnHistory.
            /// </summary>
            public const string TierBenefit = "tierbenefit?paxtoken={0}&username={1}&programcode={2}";
            public const string contactUs = "contactus?paxtoken={0}";

            public const string notificationCount = "notificationcount?paxtoken={0}&programcode={1}";
            /// <summary>
            /// Paged lists: {2} is the page number and {3} the page size. The promotion and update
            /// templates differ only in their type value.
            /// </summary>
            public const string notificationForPromotion = "notifications?type=promotion&paxtoken={0}&programcode={1}&pagenumber={2}&itemperpage={3}";
            public const string notificationForUpdates = "notifications?type=update&paxtoken={0}&programcode={1}&pagenumber={2}&itemperpage={3}";
            public const string SetReadNotification = "setreadnotification";

            public const string GetEarnHistory = "earnhistory?paxtoken={0}&programcode={1}&username={2}&filter={3}";
            /// <summary>
            /// Takes the same parameters as GetEarnBurnSearch; only the path differs.
            /// </summary>
            public const string GetEarnBurn = "earnburn?paxtoken={0}&programcode={1}&filter={2}";
            public const string GetEarnBurnSearch = "earnburnsearch?paxtoken={0}&programcode={1}&filter={2}";
            /// <summary>
            /// string.Format without a format provider renders a DateTime argument in the current
            /// culture, so callers that need a fixed date form must format the dates themselves.
            /// </summary>
            public const string GetFilterPointSummary = "pointsummary?paxtoken={0}&programcode={1}&fromdate={2}&todate={3}";

            public const string GetAccountType = "accounttype?paxtoken={0}";
            public const string GetDistrict = "district?paxtoken={0}&programcode={1}&stateid={2}";
            public const string EditProfile = "editprofile?paxtoken={0}&username={1}&programcode={2}";
            public const string GetEducation = "education?paxtoken={0}";
            public const string GetGarageIds = "garageids?paxtoken={0}&programcode={1}";
            public const string GetIDProof = "idproof?paxtoken={0}";
            public const string GetMaritalStatus = "maritalstatus?paxtoken={0}";
            public const string GetReborerProfile = "reborerprofile?paxtoken={0}&username={1}&programcode={2}";
            public const string GetProfileState = "profilestate?paxtoken={0}";
            public const string SubmitChampionProfile = "submitchampionprofile";
            public const string GuruUpdateSubmission = "guruupdatesubmission";
            public const string GuruEnrollSubmission = "guruenrollsubmission";
            public const string ReborerUpdateSubmission = "reborerupdatesubmission";
            public const string RetailerEnrollSubmission = "retailerenrollsubmission";
            public const string ReborerEnrollSubmission = "reborerenrollsubmission";

            public const string GetPromotions = "promotions?paxtoken={0}&programcode={1}";
            public const string GetPromotionContent = "promotioncontent?paxtoken={0}&programcode={1}&contestid={2}";
            public const string GetContestAcceptTerms = "contestacceptterms";
            public const string GetContestDetail = "contestdetail?paxtoken={0}&programcode={1}&contestid={2}";
            public const string UploadContestPhotos = "uploadcontestphotos";
            public const string SubmitContest = "submitcontest";
            public const string ScratchCardWinner = "scratchcardwinner?paxtoken={0}&programcode={1}";

            public const string GetAccountSummary = "accountsummary?paxtoken={0}&programcode={1}";
            public const string GetAllStates = "allstates?paxtoken={0}";
            public const string GetAlternateAddress = "alternateaddress?paxtoken={0}&programcode={1}";
            public const string GetRewardsCatelogueByCategory = "rewardscatalogue?paxtoken={0}&programcode={1}&categoryid={2}";
            public const string GetProfileforRedemption = "profileforredemption?paxtoken={0}&programcode={1}";
            public const string RedeemItem = "redeemitem";
            public const string GetRewardsCategory = "rewardscategory?paxtoken={0}&programcode={1}";
            public const string GetRewardsItemById = "rewardsitem?paxtoken={0}&programcode={1}&itemid={2}";
            /// <summary>
            /// string.Format inserts the search text as it is, with no URL encoding, so the caller
            /// must escape characters such as &amp; or spaces to keep them inside searchtext.
            /// </summary>
            public const string SearchRewards = "searchrewards?paxtoken={0}&programcode={1}&searchtext={2}";
            public const string GetRedemption = "redemption?paxtoken={0}&programcode={1}";

            public const string ClaimCoupon = "claimcoupon";
            public const string ScratchCard = "scratchcard";

            public const string GetProductGroup = "productgroup?paxtoken={0}&programcode={1}";
            public const string GetLastVisit = "lastvisit?paxtoken={0}&username={1}&programcode={2}";
            public const string CreateVisit = "createvisit";
        }
    }
}

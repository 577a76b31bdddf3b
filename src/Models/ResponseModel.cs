/*
 * Data classes for JSON payloads: a redeem order, state lookups, surveys and an account summary,
 * plus wrappers that pair an HTTP status code with text or byte content. With Newtonsoft.Json and
 * no attributes here, each property maps to a JSON key of the same name. A redeem order pairs a
 * RedeemUser shipping profile with a list of CartItem lines, and RedeemMSRDSRResponse adds a
 * username and otp. The survey types nest from SurveyDetails through Survey to Language, and from
 * SurveyMainQuestion through SurveyQuestion to ChoiceList. Only the constructors hold logic, and
 * no state is shared between the classes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net;

namespace DormeDex.Models
{
    /// <summary>
    /// Model Class for Response
    /// </summary>
    public class RedeemUser
    {
        /// <summary>
        /// Value-typed fields such as this int fall back to 0 when the key is absent, so 0 cannot
        /// be told apart from a missing participant id.
        /// </summary>
        public int participantid { get; set; }
        public string username { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string mobilenumber { get; set; }
        /// <summary>
        /// dob is a non-nullable DateTime, so an absent key leaves DateTime.MinValue. Newtonsoft
        /// raises an error when the JSON holds an explicit null for it.
        /// </summary>
        public DateTime dob { get; set; }
        public string email { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string postalcode { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
        public string education { get; set; }
        public string maritalstatus { get; set; }
        public string region { get; set; }
        public string organizationname { get; set; }
        public string garageownername { get; set; }
        public string idproof { get; set; }
        /// <summary>
        /// Fields typed object take whatever JSON shape arrives: a string or number as a primitive,
        /// and an object or array as a JToken. Readers must check the runtime type before using the
        /// value.
        /// </summary>
        public object idcardnumber { get; set; }
        public object documentproof { get; set; }
        public object idcardproof { get; set; }
        public object mechanicphoto { get; set; }
        public int balancepoints { get; set; }
        public object adharcardno { get; set; }
        public object adharcardscannedcopy { get; set; }
        public object pancardno { get; set; }
        public object pancardscannedcopy { get; set; }
        public object garageType { get; set; }
        public object garagePhoto { get; set; }
        /// <summary>
        /// The service status flags default to false when missing, so false also covers an unsent
        /// flag.
        /// </summary>
        public bool EngineStatus { get; set; }
        public bool GearsStatus { get; set; }
        public bool BrakePartsStatus { get; set; }
        public bool ClutchesStatus { get; set; }
        public bool RadiatorStatus { get; set; }
        public bool ElectricalWorkStatus { get; set; }
        public bool SuspensionStatus { get; set; }
        public bool BodyPartsStatus { get; set; }
        public bool GeneralServiceStatus { get; set; }
        public object MechanicAccountType { get; set; }
        public string VehicleOverhauled { get; set; }
        public string VehicleModelTypeService { get; set; }
        public object EngineApproximateMonth { get; set; }
        public object EngineRetailerName { get; set; }
        public object GearsApproximateMonth { get; set; }
        public object GearsRetailerName { get; set; }
        public object BrakePartsApproximateMonth { get; set; }
        public object BrakePartsRetailerName { get; set; }
        public object ClutchesApproximateMonth { get; set; }
        public object ClutchesRetailerName { get; set; }
        public object RadiatorApproximateMonth { get; set; }
        public object RadiatorRetailerName { get; set; }
        public object ElectricalWorkApproximateMonth { get; set; }
        public object ElectricalWorkRetailerName { get; set; }
        public object Suspension { get; set; }
        public object BodyParts { get; set; }
        public object GeneralService { get; set; }
        public object dependentInGarage { get; set; }
        public object dependentName { get; set; }
        public object yearsOfService { get; set; }
        public object dependentDateOfBirth { get; set; }
        public object picWithMsrDsr { get; set; }
        public string ShopTehsil { get; set; }
        public string ShopTaluka { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        /// <summary>
        /// GarageId is nullable, so an absent or null garage stays null instead of becoming 0.
        /// </summary>
        public int? GarageId { get; set; }
        public string Culture { get; set; }
        public string addresstype { get; set; }
    }

    /// <summary>
    /// Model class for Cart items
    /// </summary>
    public class CartItem
    {
        public int itemid { get; set; }
        public int quantity { get; set; }
        /// <summary>
        /// totalpoints and unititempoints are stored separately. Nothing here keeps totalpoints
        /// equal to quantity times unititempoints, so for 3 items at 50 points the caller must set
        /// 150 itself.
        /// </summary>
        public int totalpoints { get; set; }
        public int unititempoints { get; set; }
    }

    /// <summary>
    /// Model class for State
    /// </summary>
    public class State
    {
        /// <summary>
        /// Each state is a display text and value pair, and both are kept as strings.
        /// </summary>
        public string text { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// Model Class for State Repones
    /// </summary>
    public class StateRespone
    {
        public bool success { get; set; }
        /// <summary>
        /// values can be null if the payload omits it, even when success is true, so check it
        /// before iterating.
        /// </summary>
        public List<State> values { get; set; }
    }

    /// <summary>
    /// Model Calss for Redeem Response
    /// </summary>
    public class RedeemResponse
    {
        public RedeemUser shipping { get; set; }
        public List<CartItem> cart { get; set; }
        public string paxtoken { get; set; }
        /// <summary>
        /// paxtoken and programcode travel with the shipping profile and cart as one redeem
        /// payload.
        /// </summary>
        public string programcode { get; set; }
    }

    /// <summary>
    /// Model Class for Response
    /// </summary>
    public class RedeemMSRDSRResponse
    {
        public RedeemUser shipping { get; set; }
        public List<CartItem> cart { get; set; }
        public string paxtoken { get; set; }
        public string programcode { get; set; }
        /// <summary>
        /// Unlike RedeemResponse, this shape also carries a username and an otp alongside the same
        /// shipping, cart, token and program code.
        /// </summary>
        public string username { get; set; }
        public string otp { get; set; }
    }

    /// <summary>
    /// Model class for services
    /// </summary>
    namespace ServiceModel
    {
        /// <summary>
        /// Model class for server response with json content
        /// </summary>
        public class ServiceResponse
        {
            /// <summary>
            /// StatusCode and Content have private setters, so only the constructor assigns them.
            /// </summary>
            public HttpStatusCode StatusCode { get; private set; }
            public string Content { get; private set; }

            /// <summary>
            /// With no arguments the response holds HttpStatusCode.Unused and null content, which
            /// marks one that never received a real status.
            /// </summary>
            public ServiceResponse(HttpStatusCode statusCode = HttpStatusCode.Unused,
                string content = null)
            {
                StatusCode = statusCode;
                Content = content;
            }
        }

        /// <summary>
        /// Model class for server web response with file byte array content 
        /// </summary>
        public class FileWebResponse
        {
            public HttpStatusCode StatusCode { get; private set; }
            /// <summary>
            /// Unlike StatusCode, fileArray has a public setter, so the bytes can be replaced after
            /// construction.
            /// </summary>
            public byte[] fileArray { set; get; }

            public FileWebResponse(HttpStatusCode statusCode = HttpStatusCode.Unused,
                byte[] _fileArray = null)
            {
                StatusCode = statusCode;
                fileArray = _fileArray;
            }
        }

        /// <summary>
        /// Model class for server response with file byte array content 
        /// </summary>
        public class FileResponse
        {
            public HttpStatusCode StatusCode { get; private set; }
            public byte[] fileArray { set; get; }

            /// <summary>
            /// FileResponse has the same shape and defaults as FileWebResponse, and the two
            /// separate types keep these results distinct.
            /// </summary>
            public FileResponse(HttpStatusCode statusCode = HttpStatusCode.Unused,
                byte[] _fileArray = null)
            {
                StatusCode = statusCode;
                fileArray = _fileArray;
            }
        }
    }

    /// <summary>
    /// Model class for Local balance points
    /// </summary>
    public class LocalAccountSummary
    {
        /// <summary>
        /// Pairs a username with its point balance for holding on the device.
        /// </summary>
        public int BalancePoints { get; set; }
        public string Username { get; set; }
    }

    /// <summary>
    /// Model class for Survey info
    /// </summary>
    public class SurveyDetails
    {
        public bool success { get; set; }
        public Survey values { get; set; }
    }

    /// <summary>
    /// Model class for Survey list
    /// </summary>
    public class Survey
    {
        /// <summary>
        /// surveyRequired and terms default to false when absent, just like the other bool fields.
        /// </summary>
        public bool surveyRequired { get; set; }
        public bool terms { get; set; }
        public int surveyId { get; set; }
        /// <summary>
        /// Lists the languages the survey is offered in, each as an id and name pair.
        /// </summary>
        public List<Language> languageList { get; set; }
    }

    /// <summary>
    /// Model class for Language
    /// </summary>
    public class Language
    {
        public int languageId { get; set; }
        public string languageName { get; set; }

    }


    /// <summary>
    /// Model class for Choice list
    /// </summary>
    public class ChoiceList
    {
        /// <summary>
        /// Each choice repeats its question's id and text, so a flat list of choices can be grouped
        /// by questionId.
        /// </summary>
        public int questionId { get; set; }
        public string questionValue { get; set; }

        public int choiceId { get; set; }
        public string choiceValue { get; set; }
    }

    /// <summary>
    /// Model class for Choice list
    /// </summary>
    public class AnsweredChoiceList
    {
        /// <summary>
        /// Records one answer as the chosen choiceId against its questionId.
        /// </summary>
        public int questionId { get; set; }
        public int choiceId { get; set; }

    }

    /// <summary>
    /// Model class for Survey info
    /// </summary>
    public class SurveyMainQuestion
    {
        /// <summary>
        /// Wraps a single question with a success flag, and values may be null when the payload
        /// omits it.
        /// </summary>
        public SurveyQuestion values { get; set; }
        public bool success { get; set; }
    }

    /// <summary>
    /// Model class for question information
    /// </summary>
    public class SurveyQuestion
    {
        public int questionId { get; set; }
        public string questionValue { get; set; }

        /// <summary>
        /// Holds the choices for this one question.
        /// </summary>
        public List<ChoiceList> choiceList { get; set; }
    }

    /// <summary>
    /// Model class for getting  question information
    /// </summary>
    public class SurveyQuestionList : List<ChoiceList>
    {
        public int questionId { get; set; }
        public string questionValue { get; set; }

        /// <summary>
        /// The choices are copied into the base List&lt;ChoiceList&gt;, which throws
        /// ArgumentNullException for a null choiceList. The constructor never sets questionId, so
        /// it stays 0 until assigned.
        /// </summary>
        public SurveyQuestionList(string questionValue, List<ChoiceList> choiceList) : base(choiceList)
        {
            this.questionValue = questionValue;
        }

    }

    /// <summary>
    /// Model class for Sub question response information
    /// </summary>
    public class SurveySubQuestionResponse
    {
        public bool success { get; set; }
        /// <summary>
        /// Holds the sub-question payload alongside the success flag.
        /// </summary>
        public QuestionList values { get; set; }
    }
}

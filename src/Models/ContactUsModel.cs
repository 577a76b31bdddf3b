/*
 * Describes a contact-us reply. contactUsResponse carries a success flag and a list of Value
 * entries, each holding a role string and a contact number. Value derives its display data from
 * those two fields each time they are read: a colour from whether a number exists, and a localized
 * title and description from text found in Role. Nothing is cached, so changing Role or ContactNo
 * changes the next read. The outer class derives from ContentPage but here serves only to hold the
 * nested types.
 */
using System;
using System.Collections.Generic;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


namespace DormeDex.Models
{
    public class ContactUsModel : ContentPage
    {
        public class contactUsResponse
        {
            public bool success { get; set; }
            public List<Value> values { get; set; }
        }

        public class Value
        {
            public string Role { get; set; }
            public string ContactNo { get; set; }
            /// <summary>
            /// Returns blue when ContactNo has any characters and grey when it is null or empty, so
            /// the two cases get distinct colours.
            /// </summary>
            public Color PhoneCallColor 
            { 
                get 
                { 
                    if (!string.IsNullOrEmpty(ContactNo))
                    {
                        return Color.FromHex("#307fe2");
                    }

                    return Color.FromHex("#606060");
                } 
            }

            /// <summary>
            /// Runs case-sensitive substring checks in a fixed order and the first match wins, so
            /// an unmatched role is returned unchanged. Role must not be null, because Contains is
            /// called on it.
            /// </summary>
            public string RoleName
            {
                get
                {
                    if (this.Role.Contains("SELLANEX Techline Number")) 
                    { 
                        return DormeDex.Resources.String.AppResources.ContactUsPageSELLANEXTechline;
                    }
                    else if (this.Role.Contains("MSR Mobile No")) 
                    {
                        return DormeDex.Resources.String.AppResources.ContactUsPageMSR;
                    }
                    else if (this.Role.Contains("Loyalty Support Desk"))
                    {
                        return DormeDex.Resources.String.AppResources.ContactUsPageLoyaltySupportDesk;
                    }
                    else if (this.Role.Contains("Distributor Helpline"))
                    {
                        return DormeDex.Resources.String.AppResources.ContactUsPageDistributorHelpline;
                    }
                    else
                    {
                        return this.Role;
                    }
                    
                }
            }

            /// <summary>
            /// Lowercases Role and tests the keywords in order, so a role holding both "support"
            /// and "msr" gets the generic text rather than the MSR/DSR one. The support/helpline
            /// branch and the fallback return the same resource.
            /// </summary>
            public string RoleDesc
            {
                get
                {
                    if (this.Role.ToLower().Contains("techline"))
                    {
                        return DormeDex.Resources.String.AppResources.ContactUsPageSpeakWithOurSELLANEXTechlineRepresentative;
                    }
                    else if(this.Role.ToLower().Contains("support") || this.Role.ToLower().Contains("helpline"))
                    {
                        return DormeDex.Resources.String.AppResources.ContactUsPageSpeakWithOurRepresentative;
                    }
                    else if (this.Role.ToLower().Contains("msr") || this.Role.ToLower().Contains("dsr"))
                    {
                        return DormeDex.Resources.String.AppResources.ContactUsPageSpeakWithOurMSRDSRRepresentative;
                    }
                    else
                    {
                        return DormeDex.Resources.String.AppResources.ContactUsPageSpeakWithOurRepresentative;
                    }
                    
                }
            }
        }
    }
}

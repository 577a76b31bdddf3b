/*
 * Builds the bottom drawer's menu list from the signed-in profile in AppConstants.Profile, along
 * with two logo images and a promotion flag. The constructor creates an empty Menus collection and
 * fills it in one pass through GetMenus. GetMenus has no await, so the list is complete when
 * construction returns. For the "msrdsr" role, one group entry per non-empty role menu comes
 * first. Then come the profile's top-level items, then fixed help-and-support and logout entries.
 * A "main" item, if present, is finally moved to the top.
 */
using ReactiveUI;

using System.Collections.ObjectModel;

using DormeDex.Constants;
using DormeDex.Models;
using DormeDex.Resources.String;

namespace DormeDex.ViewModels
{
    public class BottomDrawerMenuViewModel : ReactiveObject
    {
        #region --- Public properties ---

        /// <summary>
        /// Holds the drawer items in display order. Adds, removes and inserts made in GetMenus
        /// raise collection-change notifications on this collection.
        /// </summary>
        ObservableCollection<Menu> _menus;
        public ObservableCollection<Menu> Menus
        {
            get => _menus;
            set => this.RaiseAndSetIfChanged(ref _menus, value);
        }

        ImageSource _rolelogo;
        public ImageSource RoleLogo
        {
            get => _rolelogo;
            set => this.RaiseAndSetIfChanged(ref _rolelogo, value);
        }

        ImageSource _menulogo;
        public ImageSource MenuLogo
        {
            get => _menulogo;
            set => this.RaiseAndSetIfChanged(ref _menulogo, value);
        }

        /// <summary>
        /// Set once in GetMenus: true for every current role except "msrdsr".
        /// </summary>
        bool _promotionVisible;
        public bool PromotionVisible
        {
            get => _promotionVisible;
            set => this.RaiseAndSetIfChanged(ref _promotionVisible, value);
        }

        #endregion

        #region --- Constructors ---
        /// <summary>
        /// Menus must exist before GetMenus runs, because GetMenus only adds to it and never
        /// assigns a new collection.
        /// </summary>
        public BottomDrawerMenuViewModel()
        {
            Menus = new ObservableCollection<Menu>();

            GetMenus();
        }
        #endregion

        #region --- Private helpers ---

        /// <summary>
        /// The order of the Menus.Add calls below is the display order. Any exception while reading
        /// the profile menus is swallowed, which keeps whatever was added before it, and the fixed
        /// help and logout entries are still appended afterwards. The method is declared async void
        /// but contains no await, so it runs to completion inside the constructor.
        /// </summary>
        private async void GetMenus()
        {
            // A null or malformed menuimageurl leaves RoleLogo unset.
            if (Uri.TryCreate(AppConstants.Profile.values.menuimageurl, UriKind.Absolute, out var roleLogoUri))
                RoleLogo = ImageSource.FromUri(roleLogoUri);
            // Comes from a bundled file, so unlike RoleLogo it is set whatever the profile holds.
            MenuLogo = ImageSource.FromFile("secondarylogo.png");
            PromotionVisible = AppConstants.Profile.values.currentrole == "msrdsr" ? false : true;
            // This is the help-and-support entry, despite the variable name. It and the logout
            // entry below are built before the try block, so they can still be appended when
            // reading the profile menus fails.
            Menu logout = new Menu { code = "helpandsupport", text = AppResources.BottomDrawerMenuTextHelpandSupport, Src = "help_support.svg", logomenu=AppConstants.Profile.values.menuimageurl };
            Menu Logout = new Menu { text = AppResources.BottomDrawerMenuTextLogout, code = "logout", Src = "logout.svg", logomenu = AppConstants.Profile.values.menuimageurl };

            try
            {
                // Role groups appear only for the "msrdsr" role. Other roles get just the
                // top-level profile items plus the fixed entries.
                if (AppConstants.Profile.values.currentrole == "msrdsr" )
                {

                    // A role whose menu is empty adds no group. A null role or menu throws here,
                    // and the catch then skips everything after it, including the top-level items.
                    if (AppConstants.Profile.values.roles.mechanic.menu.Count > 0)
                    {
                        // RoleMenu marks this entry as a group header. Its children go in
                        // settingsmenu, and each child copies the group's programcode.
                        Menu MechanicRoleMenu = new Menu { RoleMenu = true, menuRole = "mechanic", Role=AppConstants.Profile.values.roles.mechanic.name, logomenu=AppConstants.Profile.values.menuimageurl, programcode = AppConstants.Profile.values.roles.mechanic.programcode };
                        MechanicRoleMenu.settingsmenu = new List<Settingsmenu>();
                        foreach (var mechanicsettingsmenu in AppConstants.Profile.values.roles.mechanic.menu)
                        {
                            // The exclusion compares codes exactly, while the icon lookup below
                            // lowercases them. So a code of "Claims" passes this filter and gets
                            // articles.svg.
                            if (mechanicsettingsmenu.code != "claims" && mechanicsettingsmenu.code != "redeem")
                            {
                                // The icon is the first match on the lowercased code, and anything
                                // unlisted falls through to info.png. Example: "Dashboard" becomes
                                // dashboard.svg, while "contact" gets info.png.
                                Settingsmenu setNewMenu = new Settingsmenu { name = mechanicsettingsmenu.text, code = mechanicsettingsmenu.code, Src = (mechanicsettingsmenu.code.ToLower() == "main" ? "home_navigation.svg" : (mechanicsettingsmenu.code.ToLower() == "dashboard" ? "dashboard.svg" : (mechanicsettingsmenu.code.ToLower() == "program" ? "program_details.svg" : (mechanicsettingsmenu.code.ToLower() == "earnburn" ? "earn_burn.svg" : (mechanicsettingsmenu.code.ToLower() == "redeem" ? "reward_navigation.svg" : (mechanicsettingsmenu.code.ToLower() == "claims" ? "articles.svg" : (mechanicsettingsmenu.code.ToLower() == "profile" ? "update_profile.svg" : (mechanicsettingsmenu.code.ToLower() == "earnburn" ? "daily-visit-form.svg" : (mechanicsettingsmenu.code.ToLower() == "externallinks" ? "visit_website.svg" : (mechanicsettingsmenu.code.ToLower() == "enroll" ? "enroll_member.svg" : (mechanicsettingsmenu.code.ToLower() == "dailyvisit" ? "daily_visit_form.svg" : "info.png"))))))))))), programcode = MechanicRoleMenu.programcode };

                                MechanicRoleMenu.settingsmenu.Add(setNewMenu);
                            }
                        }
                        Menus.Add(MechanicRoleMenu);
                    }
                    // Built by the same rules as the mechanic group and placed after it, so
                    // mechanic, program3 and retailer always appear in that order.
                    if (AppConstants.Profile.values.roles.program3.menu.Count > 0)
                    {
                        Menu PurchasePartnerRoleMenu = new Menu { RoleMenu = true, Role = AppConstants.Profile.values.roles.program3.name, menuRole = "program3", logomenu = AppConstants.Profile.values.menuimageurl, programcode = AppConstants.Profile.values.roles.program3.programcode };
                        PurchasePartnerRoleMenu.settingsmenu = new List<Settingsmenu>();
                        foreach (var purchasepartnersettingsmenu in AppConstants.Profile.values.roles.program3.menu)
                        {
                            if (purchasepartnersettingsmenu.code != "claims" && purchasepartnersettingsmenu.code != "redeem")
                            {

                                Settingsmenu setNewMenu = new Settingsmenu { name = purchasepartnersettingsmenu.text, code = purchasepartnersettingsmenu.code, Src = (purchasepartnersettingsmenu.code.ToLower() == "main" ? "home_navigation.svg" : (purchasepartnersettingsmenu.code.ToLower() == "dashboard" ? "dashboard.svg" : (purchasepartnersettingsmenu.code.ToLower() == "program" ? "program_details.svg" : (purchasepartnersettingsmenu.code.ToLower() == "earnburn" ? "earn_burn.svg" : (purchasepartnersettingsmenu.code.ToLower() == "redeem" ? "reward_navigation.svg" : (purchasepartnersettingsmenu.code.ToLower() == "claims" ? "articles.svg" : (purchasepartnersettingsmenu.code.ToLower() == "profile" ? "update_profile.svg" : (purchasepartnersettingsmenu.code.ToLower() == "earnburn" ? "daily_visit_form.svg" : (purchasepartnersettingsmenu.code.ToLower() == "externallinks" ? "visit_website.svg" : (purchasepartnersettingsmenu.code.ToLower() == "enroll" ? "enroll_member.svg" : (purchasepartnersettingsmenu.code.ToLower() == "dailyvisit" ? "daily_visit_form.svg" : "info.png"))))))))))), programcode = PurchasePartnerRoleMenu.programcode };

                                PurchasePartnerRoleMenu.settingsmenu.Add(setNewMenu);
                            }
                       }
                        Menus.Add(PurchasePartnerRoleMenu);
                    }
                    // The retailer group comes last among the role groups and follows the same
                    // filtering and icon rules.
                    if (AppConstants.Profile.values.roles.retailer.menu.Count > 0)
                    {
                        Menu LoyalityPartnerRoleMenu = new Menu { RoleMenu = true, menuRole = "retailer", Role = AppConstants.Profile.values.roles.retailer.name, logomenu = AppConstants.Profile.values.menuimageurl, programcode = AppConstants.Profile.values.roles.retailer.programcode };
                        LoyalityPartnerRoleMenu.settingsmenu = new List<Settingsmenu>();
                        foreach (var loyalitypartnersettingsmenu in AppConstants.Profile.values.roles.retailer.menu)
                        {
                            if (loyalitypartnersettingsmenu.code != "claims" && loyalitypartnersettingsmenu.code != "redeem")
                            {
                                Settingsmenu setNewMenu = new Settingsmenu { name = loyalitypartnersettingsmenu.text, code = loyalitypartnersettingsmenu.code, Src = (loyalitypartnersettingsmenu.code.ToLower() == "main" ? "home_navigation.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "dashboard" ? "dashboard.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "program" ? "program_details.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "earnburn" ? "earn_burn.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "redeem" ? "reward_navigation.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "claims" ? "articles.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "profile" ? "update_profile.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "earnburn" ? "daily_visit_form.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "externallinks" ? "visit_website.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "enroll" ? "enroll_member.svg" : (loyalitypartnersettingsmenu.code.ToLower() == "dailyvisit" ? "daily_visit_form.svg" : "info.png"))))))))))), programcode = LoyalityPartnerRoleMenu.programcode };
                                LoyalityPartnerRoleMenu.settingsmenu.Add(setNewMenu);
                            }
                    }
                        Menus.Add(LoyalityPartnerRoleMenu);
                    }
                }

                // Assigning to item.Src inside foreach compiles only if Menu is a reference type.
                // So the icon set here also changes the objects held in
                // AppConstants.Profile.values.menu, and those same objects are added to Menus.
                foreach (var item in AppConstants.Profile.values.menu)
                {
                    // This lookup differs from the role one: "settings" maps to setting.svg,
                    // "program" to program_detail.svg, and "dashboard" has no entry, so it gets
                    // info.png.
                    item.Src = (item.code.ToLower() == "main" ? "home_navigation.svg" : (item.code.ToLower() == "settings" ? "setting.svg" : (item.code.ToLower() == "program" ? "program_detail.svg" : (item.code.ToLower() == "earnburn" ? "earn_burn.svg" : (item.code.ToLower() == "redeem" ? "reward_navigation.svg" : (item.code.ToLower() == "claims" ? "articles.svg" : (item.code.ToLower() == "profile" ? "update_profile.svg" : (item.code.ToLower() == "earnburn" ? "menu6.png" : (item.code.ToLower() == "externallinks" ? "visit_websites.svg" : (item.code.ToLower() == "enroll" ? "enroll_member.svg" : (item.code.ToLower() == "dailyvisit" ? "daily_visit_form.svg" : "info.png")))))))))));
                    // These four codes are shown only for "msrdsr" and are dropped for other
                    // roles. Any other code is kept unless it is exactly "claims" or "redeem".
                    // Example: for role "retailer", items main, profile, enroll and claims leave
                    // main and enroll.
                    if (item.code == "dashboard" || item.code == "displaycontest" || item.code == "profile" || item.code == "settings")
                    {
                        if (AppConstants.Profile.values.currentrole == "msrdsr" )
                        {
                            Menus.Add(item);
                        }
                    }
                    else if (item.code != "claims" && item.code != "redeem")
                    {
                        Menus.Add(item);
                    }

                }
            }
            catch (Exception)
            {
            }
            // Appended after the try/catch, so the list always ends with help-and-support and then
            // logout. If the profile read fails early, these two may be the only entries.
            Menus.Add(logout);
            Menus.Add(Logout);

            // Moves the first "main" item to index 0 by removing it and reinserting it, which
            // keeps the other items in their order. Example: [mechanic group, settings, main,
            // help, logout] becomes [main, mechanic group, settings, help, logout].
            if (Menus.Any(c => c.code == "main"))
            {
                var mainmenu = Menus.Where(c => c.code == "main").FirstOrDefault();
                Menus.Remove(mainmenu);
                // Resets the icon to the same file both lookups already give a lowercase "main",
                // so it matters only if Src was changed elsewhere.
                mainmenu.Src = "home_navigation.svg";
                Menus.Insert(0, mainmenu);
            }
        }
        #endregion
    }
}

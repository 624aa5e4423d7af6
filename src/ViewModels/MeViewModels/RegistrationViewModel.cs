/*
 * Drives the registration and purchase screen. It turns the current registration key, the key's
 * expiry, the chosen currency and the standard or limited-financial-means pricing into one payment
 * type for each of three license tiers. Prices, descriptions, button texts and payment links are
 * then all read back from those stored types. UpdatePaymentData is the central refresh, and
 * SetPaymentTypes has to run before UpdatePrice and before any link is built. Commands open modal
 * dialogs bound to this same instance, open the payment page or policy documents in a browser,
 * refresh the key from the server, and run a fixed sequence of DNS and HTTP reachability checks
 * whose results are exposed as nullable flags.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.MeViews;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using static JW_Scheduler.UI_Objects.ProgramConstants;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    /// <summary>
    /// State comes from two places: the live registration key on JWSchedulerDataObject, read fresh
    /// on every access, and the user's currency, pricing and premium-year choices held here.
    /// Derived flags such as the CanRenew properties only reach the UI when UpdatePaymentData
    /// raises their change notifications, so after the key changes they show old values until that
    /// method runs.
    /// </summary>
    class RegistrationViewModel : ObservableObject
    {
        /// <summary>
        /// True while a key refresh or a reconnect is in progress.
        /// CanRefreshRegisterationKeyExecute reads it to stop a second refresh from starting while
        /// one is running.
        /// </summary>
        private bool _isRefreshing = false;
        /// <summary>
        /// Holds the second item of the tuple returned by the last refresh, whether or not the
        /// refresh succeeded. The value is null until the first refresh.
        /// </summary>
        private string _refreshErrorMessage = null;

        /// <summary>
        /// Stored as an int so it can bind straight to a selected index. SelectedCurrency casts it
        /// to Currency, so whatever supplies the index must follow the enum's numeric order. The
        /// initial value is AUD.
        /// </summary>
        private int _selectedCurrencyIndex = (int)Currency.AUD;

        /// <summary>
        /// Shared program state: the registration key, settings, UI strings, the congregation and
        /// the sharing regions. It is assigned once in the constructor and never replaced.
        /// </summary>
        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Chooses between the standard and the LFM families of payment types and price constants.
        /// The default is Standard, so a fresh instance prices everything at standard rates.
        /// </summary>
        private Pricing _selectedPricing = Pricing.Standard;

        /// <summary>
        /// Holds two formatted end dates for a premium purchase: one year and two years past a base
        /// date. It stays null until UpdatePurchaseDescription reaches a branch that builds it, and
        /// branches that do not build it leave the previous list in place.
        /// </summary>
        private List<string> _premiumYearsList = null;
        /// <summary>
        /// An index into PremiumYearsList. A value of 1 makes SetPaymentTypes pick the two-year
        /// premium types, and any other value picks the one-year types.
        /// </summary>
        private int _selectedPremiumYears = 0;

        /// <summary>
        /// Bound to the limited-financial-means qualification dialog.
        /// OpenLimitedFinancialMeansExecute resets it to false each time before that dialog opens.
        /// </summary>
        private bool _qualifyForLimitedFinancialMeans = false;

        /// <summary>
        /// Each tier has three display strings: a description, a cost and a button text.
        /// UpdatePurchaseDescription and UpdatePrice write them, and the purchase commands copy
        /// them into the Confirmation properties.
        /// </summary>
        private string _individualPurchaseDescription;
        private string _individualPurchaseCost;
        private string _individualPurchaseButtonText;

        private string _congregationStandardPurchaseDescription;
        private string _congregationStandardPurchaseCost;
        private string _congregationStandardPurchaseButtonText;

        private string _congregationPremiumPurchaseDescription;
        private string _congregationPremiumPurchaseCost;
        private string _congregationPremiumPurchaseButtonText;

        /// <summary>
        /// A plain auto-property with no change notification. Each purchase command sets it before
        /// the confirmation dialog is created, so the dialog sees the right value when it binds:
        /// false for an individual purchase, true for either congregation tier.
        /// </summary>
        public bool IsPurchasingCongregationLicense { get; set; } = true;

        /// <summary>
        /// True for the whole time TestInternetConnectionExecute runs, from the reset of the ten
        /// results to the end of the last check.
        /// </summary>
        private bool _testing = false;

        /// <summary>
        /// Only stores the shared object and computes nothing. The payment types keep their default
        /// enum value and the purchase strings stay null until something calls UpdatePaymentData,
        /// for example a currency change, an LFM command or an outside caller.
        /// </summary>
        public RegistrationViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #region Property

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set 
            {
                // Like every setter in this class, it raises PropertyChanged only when the value
                // actually changes, so assigning the same value again does nothing.
                if (_isRefreshing != value)
                {
                    _isRefreshing = value;
                    RaisePropertyChanged("IsRefreshing");
                }
            }
        }

        public string RefreshErrorMessage
        {
            get { return _refreshErrorMessage; }
            set
            {
                if (_refreshErrorMessage != value)
                {
                    _refreshErrorMessage = value;
                    RaisePropertyChanged("RefreshErrorMessage");
                }
            }
        }

        /// <summary>
        /// The setter notifies both the index and SelectedCurrency, because SelectedCurrency has no
        /// setter of its own and is derived from this value. It then recomputes all payment data.
        /// </summary>
        public int SelectedCurrencyIndex
        {
            get { return _selectedCurrencyIndex; }
            set
            {
                if (_selectedCurrencyIndex != value)
                {
                    _selectedCurrencyIndex = value;
                    RaisePropertyChanged("SelectedCurrencyIndex");
                    RaisePropertyChanged("SelectedCurrency");

                    // Switching from AUD to USD moves every tier from its AUD payment type to the
                    // matching USD one, for example from IndividualAUD to IndividualUSD. The
                    // displayed costs stay the same, because GetPrice treats both variants alike
                    // and UpdatePrice always shows both currencies. What changes is the payment
                    // link that GetPaymentLink builds.
                    UpdatePaymentData();
                }
            }
        }

        /// <summary>
        /// A plain cast with no range check. An index with no named Currency member falls through
        /// every currency branch. In that case SetPaymentTypes leaves the previous types in place
        /// and GetPaymentLink returns an empty string.
        /// </summary>
        public Currency SelectedCurrency
        {
            get { return (Currency)SelectedCurrencyIndex; }
        }

        /// <summary>
        /// The setter does not recompute payment data. The LFM commands call UpdatePaymentData
        /// right after assigning it, and any other code that sets this property must do the same,
        /// or the prices and descriptions keep showing the old pricing.
        /// </summary>
        public Pricing SelectedPricing
        {
            get { return _selectedPricing; }
            set
            {
                if (_selectedPricing != value)
                {
                    _selectedPricing = value;
                    RaisePropertyChanged("SelectedPricing");
                    // IsLimitedFinancialMeansEnabled is computed from SelectedPricing, so it has
                    // to be notified here for bindings to update.
                    RaisePropertyChanged("IsLimitedFinancialMeansEnabled");
                }
            }
        }

        public List<string> PremiumYearsList
        {
            get { return _premiumYearsList; }
            set
            {
                if (_premiumYearsList != value)
                {
                    _premiumYearsList = value;
                    RaisePropertyChanged("PremiumYearsList");
                }
            }
        }
        /// <summary>
        /// Re-runs SetPaymentTypes and UpdatePrice but not UpdatePurchaseDescription, because only
        /// the premium type and price depend on the number of years. For example, with no paid key
        /// and standard AUD pricing, choosing index 1 switches CongregationPremiumAUD to
        /// CongregationPremium2YearsAUD, and the premium cost shown doubles.
        /// </summary>
        public int SelectedPremiumYears
        {
            get { return _selectedPremiumYears; }
            set
            {
                if (_selectedPremiumYears != value)
                {
                    _selectedPremiumYears = value;
                    RaisePropertyChanged("SelectedPremiumYears");
                    SetPaymentTypes();
                    UpdatePrice();
                }
            }
        }

        /// <summary>
        /// Reflects the user's current pricing choice, not the key they hold. It is true only when
        /// SelectedPricing is LFM.
        /// </summary>
        public bool IsLimitedFinancialMeansEnabled
        {
            get { return SelectedPricing == Pricing.LFM; }
        }

        /// <summary>
        /// Reads the key itself. It is true for any of the three LFM key types, whatever pricing is
        /// currently selected on screen.
        /// </summary>
        public bool IsCurrentLicenseLimitedFinancialMeans
        {
            get { return JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualLFM || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandardLFM || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationPremiumLFM; }
        }

        /// <summary>
        /// Only a flag for the qualification dialog. Pricing changes solely through the dialog's
        /// result in OpenLimitedFinancialMeansExecute, not through this property.
        /// </summary>
        public bool QualifyForLimitedFinancialMeans
        {
            get { return _qualifyForLimitedFinancialMeans; }
            set
            {
                if (_qualifyForLimitedFinancialMeans != value)
                {
                    _qualifyForLimitedFinancialMeans = value;
                    RaisePropertyChanged("QualifyForLimitedFinancialMeans");
                }
            }
        }

        public string IndividualPurchaseDescription
        {
            get { return _individualPurchaseDescription; }
            set
            {
                if (_individualPurchaseDescription != value)
                {
                    _individualPurchaseDescription = value;
                    RaisePropertyChanged("IndividualPurchaseDescription");
                }
            }
        }
        public string IndividualPurchaseCost
        {
            get { return _individualPurchaseCost; }
            set
            {
                if (_individualPurchaseCost != value)
                {
                    _individualPurchaseCost = value;
                    RaisePropertyChanged("IndividualPurchaseCost");
                }
            }
        }
        public string IndividualPurchaseButtonText
        {
            get { return _individualPurchaseButtonText; }
            set
            {
                if (_individualPurchaseButtonText != value)
                {
                    _individualPurchaseButtonText = value;
                    RaisePropertyChanged("IndividualPurchaseButtonText");
                }
            }
        }

        public string CongregationStandardPurchaseDescription
        {
            get { return _congregationStandardPurchaseDescription; }
            set
            {
                if (_congregationStandardPurchaseDescription != value)
                {
                    _congregationStandardPurchaseDescription = value;
                    RaisePropertyChanged("CongregationStandardPurchaseDescription");
                }
            }
        }
        public string CongregationStandardPurchaseCost
        {
            get { return _congregationStandardPurchaseCost; }
            set
            {
                if (_congregationStandardPurchaseCost != value)
                {
                    _congregationStandardPurchaseCost = value;
                    RaisePropertyChanged("CongregationStandardPurchaseCost");
                }
            }
        }
        public string CongregationStandardPurchaseButtonText
        {
            get { return _congregationStandardPurchaseButtonText; }
            set
            {
                if (_congregationStandardPurchaseButtonText != value)
                {
                    _congregationStandardPurchaseButtonText = value;
                    RaisePropertyChanged("CongregationStandardPurchaseButtonText");
                }
            }
        }

        public string CongregationPremiumPurchaseDescription
        {
            get { return _congregationPremiumPurchaseDescription; }
            set
            {
                if (_congregationPremiumPurchaseDescription != value)
                {
                    _congregationPremiumPurchaseDescription = value;
                    RaisePropertyChanged("CongregationPremiumPurchaseDescription");
                }
            }
        }
        public string CongregationPremiumPurchaseCost
        {
            get { return _congregationPremiumPurchaseCost; }
            set
            {
                if (_congregationPremiumPurchaseCost != value)
                {
                    _congregationPremiumPurchaseCost = value;
                    RaisePropertyChanged("CongregationPremiumPurchaseCost");
                }
            }
        }
        public string CongregationPremiumPurchaseButtonText
        {
            get { return _congregationPremiumPurchaseButtonText; }
            set
            {
                if (_congregationPremiumPurchaseButtonText != value)
                {
                    _congregationPremiumPurchaseButtonText = value;
                    RaisePropertyChanged("CongregationPremiumPurchaseButtonText");
                }
            }
        }

        /// <summary>
        /// Written only by SetPaymentTypes. GetPrice, GetPaymentLink, CreateUSDPaymentLink and
        /// IsPremiumPurchaseOrRenew read them, and none of these raise change notifications.
        /// </summary>
        private PaymentTypes IndividualPaymentType { get; set; }
        private PaymentTypes CongregationStandardPaymentType { get; set; }
        private PaymentTypes CongregationPremiumPaymentType { get; set; }

        /// <summary>
        /// True when there is no usable paid key, meaning None, FreeTrial or Error. Otherwise it is
        /// true when fewer than 31 whole days remain. TimeSpan.Days truncates, so 30 days and 20
        /// hours gives 30 and allows renewal, while exactly 31 days does not. An expired key gives
        /// a negative count and is always renewable. Congregation keys inside the window also
        /// qualify. This is the same test SetPaymentTypes uses to give the individual tier a type
        /// other than None.
        /// </summary>
        public bool CanRenewIndividual
        {
            get { return (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.None || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.FreeTrial || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Error) ? true : (JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30; }
        }
        /// <summary>
        /// Extends the individual rule so that any individual-level key qualifies at any expiry, as
        /// an upgrade. For example, an Individual key with 200 days left gives true, and
        /// SetPaymentTypes then picks the Period2 upgrade type. Standard and premium keys still
        /// need to be within 30 days.
        /// </summary>
        public bool CanRenewCongregationStandard
        {
            get {
                return (
                (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.None || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.FreeTrial || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Error)||
                (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Individual || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualLFM || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualFree))
                ? true : (JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30;
            }
        }
        /// <summary>
        /// Any key below premium, individual or standard, qualifies at any time as an upgrade. A
        /// premium key qualifies only within 30 days of expiry.
        /// </summary>
        public bool CanRenewCongregationPremium
        {
            get {
                return (
                (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.None || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.FreeTrial || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Error)||
                (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Individual || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualLFM || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualFree) ||
                (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandard || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandardLFM || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandardFree))
                ? true : (JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30; }
        }
        /// <summary>
        /// True only when the premium tier is purchasable and its type is a full-price one-year or
        /// two-year type, not LFM and not an upgrade. CongregationPremiumPurchaseExecute uses it to
        /// decide whether to append the chosen end date from PremiumYearsList to the confirmation
        /// description.
        /// </summary>
        public bool IsPremiumPurchaseOrRenew
        {
            get { return CanRenewCongregationPremium && (CongregationPremiumPaymentType == PaymentTypes.CongregationPremiumAUD || CongregationPremiumPaymentType == PaymentTypes.CongregationPremiumUSD || CongregationPremiumPaymentType == PaymentTypes.CongregationPremium2YearsAUD || CongregationPremiumPaymentType == PaymentTypes.CongregationPremium2YearsUSD); }
        }
        /// <summary>
        /// These Confirmation properties and PaymentLink are plain auto-properties with no
        /// notification. The purchase commands fill them before creating the confirmation dialog,
        /// so the dialog picks them up when its bindings first read the instance.
        /// </summary>
        public string ConfirmationType { get; set; }
        public string ConfirmationDescription { get; set; }
        public string ConfirmationLicensedTo { get; set; }
        public string ConfirmationAmount { get; set; }
        public string PaymentLink { get; set; }

        /// <summary>
        /// True when congregation sharing is turned on while the key is only individual-level, of
        /// any of the three individual kinds. Nothing in this class raises a change notification
        /// for it.
        /// </summary>
        public bool ShowWarningIndividualLicenseCongregationSharingEnabled
        {
            get
            {
                return JWSchedulerDataObject.Congregation.CongregationSharingEnabled && (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Individual || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualLFM || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualFree);
            }
        }

        /// <summary>
        /// The order matters. Types first, because UpdatePrice reads them through GetPrice. Then
        /// descriptions, then prices, then notifications for the computed key flags. Finally the
        /// premium-year selection is reset.
        /// </summary>
        public void UpdatePaymentData()
        {
            SetPaymentTypes();
            UpdatePurchaseDescription();
            UpdatePrice();
            RaisePropertyChanged("CanRenewIndividual");
            RaisePropertyChanged("CanRenewCongregationStandard");
            RaisePropertyChanged("CanRenewCongregationPremium");
            RaisePropertyChanged("IsCurrentLicenseLimitedFinancialMeans");
            RaisePropertyChanged("IsPremiumPurchaseOrRenew");
            // If the selection was 1, SetPaymentTypes above has just picked a two-year premium
            // type. Setting the value to 0 then runs the setter, which re-runs SetPaymentTypes and
            // UpdatePrice, so the one-year type and price win. If the selection was already 0, the
            // setter does nothing.
            SelectedPremiumYears = 0;
        }

        /// <summary>
        /// Works out the three tiers independently. For each one, having no usable key or being
        /// within 30 days of expiry selects a full-price new purchase. Otherwise an upgrade from a
        /// lower key may be offered, and if neither applies the type is None. A currency or pricing
        /// value that matches no branch leaves that tier's previous type unchanged.
        /// </summary>
        private void SetPaymentTypes()
        {
            //Individual
            if (
                (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.None || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.FreeTrial || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Error)
                    ||
                (JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30
                )
            {
                // This branch also covers congregation keys within 30 days. For example, a premium
                // key with 10 days left still gets IndividualAUD or IndividualUSD at full price.
                if (SelectedCurrency == Currency.AUD)
                {
                    if (SelectedPricing == Pricing.Standard)
                        IndividualPaymentType = PaymentTypes.IndividualAUD;
                    else if (SelectedPricing == Pricing.LFM)
                        IndividualPaymentType = PaymentTypes.IndividualLFMAUD;
                }
                else if (SelectedCurrency == Currency.USD)
                {
                    if (SelectedPricing == Pricing.Standard)
                        IndividualPaymentType = PaymentTypes.IndividualUSD;
                    else if (SelectedPricing == Pricing.LFM)
                        IndividualPaymentType = PaymentTypes.IndividualLFMUSD;
                }
            }
            else
            {
                // Holders of any paid key with more than 30 days left get no individual option.
                // GetPrice returns 0 for None, so the cost shown becomes $0.
                IndividualPaymentType = PaymentTypes.None;
            }

            //Congregation
            if (
                (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.None || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.FreeTrial || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Error)
                    ||
                (JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30
                )
            {
                // Full-price congregation standard purchase, for no usable key or any key within
                // 30 days.
                if (SelectedCurrency == Currency.AUD)
                {
                    if (SelectedPricing == Pricing.Standard)
                        CongregationStandardPaymentType = PaymentTypes.CongregationStandardAUD;
                    else if (SelectedPricing == Pricing.LFM)
                        CongregationStandardPaymentType = PaymentTypes.CongregationStandardLFMAUD;
                }
                else if (SelectedCurrency == Currency.USD)
                {
                    if (SelectedPricing == Pricing.Standard)
                        CongregationStandardPaymentType = PaymentTypes.CongregationStandardUSD;
                    else if (SelectedPricing == Pricing.LFM)
                        CongregationStandardPaymentType = PaymentTypes.CongregationStandardLFMUSD;
                }
            }
            else if (
                JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Individual ||
                JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualLFM ||
                JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualFree
                )
            {
                // An individual key more than 30 days from expiry. With standard pricing the
                // upgrade is prorated by the days left: 100 days picks Period3, 200 days Period2,
                // 300 days Period1. LFM pricing gets the full LFM standard type with no proration.
                if (SelectedCurrency == Currency.AUD)
                {
                    if (SelectedPricing == Pricing.Standard)
                    {
                        // The last test, Days > 240, is always true once the two before it have
                        // failed, so one of the three period types is always assigned.
                        if((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 120)
                            CongregationStandardPaymentType = PaymentTypes.IndividualToCongregationStandardPeriod3AUD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 240)
                            CongregationStandardPaymentType = PaymentTypes.IndividualToCongregationStandardPeriod2AUD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days > 240)
                            CongregationStandardPaymentType = PaymentTypes.IndividualToCongregationStandardPeriod1AUD;
                    }
                    else if (SelectedPricing == Pricing.LFM)
                        CongregationStandardPaymentType = PaymentTypes.CongregationStandardLFMAUD;
                }
                else if (SelectedCurrency == Currency.USD)
                {
                    if (SelectedPricing == Pricing.Standard)
                    {
                        if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 120)
                            CongregationStandardPaymentType = PaymentTypes.IndividualToCongregationStandardPeriod3USD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 240)
                            CongregationStandardPaymentType = PaymentTypes.IndividualToCongregationStandardPeriod2USD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days > 240)
                            CongregationStandardPaymentType = PaymentTypes.IndividualToCongregationStandardPeriod1USD;
                    }
                    else if (SelectedPricing == Pricing.LFM)
                        CongregationStandardPaymentType = PaymentTypes.CongregationStandardLFMUSD;
                }
            }
            else
            {
                // Standard or premium keys more than 30 days from expiry get no congregation
                // standard option at all.
                CongregationStandardPaymentType = PaymentTypes.None;
            }

            //Premium
            if (
                (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.None || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.FreeTrial || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Error)
                    ||
                (JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30
                )
            {
                // A full-price premium purchase. Only standard pricing has a two-year variant,
                // chosen by SelectedPremiumYears being 1. LFM ignores the year selection.
                if (SelectedCurrency == Currency.AUD)
                {
                    if (SelectedPricing == Pricing.Standard)
                    {
                        if (SelectedPremiumYears == 1)
                            CongregationPremiumPaymentType = PaymentTypes.CongregationPremium2YearsAUD;
                        else
                            CongregationPremiumPaymentType = PaymentTypes.CongregationPremiumAUD;
                    }
                    else if (SelectedPricing == Pricing.LFM)
                        CongregationPremiumPaymentType = PaymentTypes.CongregationPremiumLFMAUD;
                }
                else if (SelectedCurrency == Currency.USD)
                {
                    if (SelectedPricing == Pricing.Standard)
                    {
                        if (SelectedPremiumYears == 1)
                            CongregationPremiumPaymentType = PaymentTypes.CongregationPremium2YearsUSD;
                        else
                            CongregationPremiumPaymentType = PaymentTypes.CongregationPremiumUSD;
                    }
                    else if (SelectedPricing == Pricing.LFM)
                        CongregationPremiumPaymentType = PaymentTypes.CongregationPremiumLFMUSD;
                }
            }
            else if(
                JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Individual ||
                JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualLFM ||
                JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualFree
                )
            {
                // Individual key to premium. LFM charges the full LFM premium price. Standard
                // pricing prorates the gap between the premium and individual prices, using the
                // same 120- and 240-day tiers as the standard upgrade.
                if (SelectedPricing == Pricing.LFM)
                {
                    if (SelectedCurrency == Currency.AUD)
                        CongregationPremiumPaymentType = PaymentTypes.CongregationPremiumLFMAUD;
                    else if (SelectedCurrency == Currency.USD)
                        CongregationPremiumPaymentType = PaymentTypes.CongregationPremiumLFMUSD;
                }
                else
                {
                    if (SelectedCurrency == Currency.AUD)
                    {
                        if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 120)
                            CongregationPremiumPaymentType = PaymentTypes.IndividualToCongregationPremiumPeriod3AUD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 240)
                            CongregationPremiumPaymentType = PaymentTypes.IndividualToCongregationPremiumPeriod2AUD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days > 240)
                            CongregationPremiumPaymentType = PaymentTypes.IndividualToCongregationPremiumPeriod1AUD;
                    }
                    else if (SelectedCurrency == Currency.USD)
                    {
                        if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 120)
                            CongregationPremiumPaymentType = PaymentTypes.IndividualToCongregationPremiumPeriod3USD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 240)
                            CongregationPremiumPaymentType = PaymentTypes.IndividualToCongregationPremiumPeriod2USD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days > 240)
                            CongregationPremiumPaymentType = PaymentTypes.IndividualToCongregationPremiumPeriod1USD;
                    }
                }
            }
            else if(
                JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandard ||
                JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandardLFM ||
                JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandardFree
                )
            {
                // Standard key to premium. Proration is based on the gap between the premium and
                // standard prices, with the same day tiers. LFM again charges the full LFM premium
                // price.
                if (SelectedPricing == Pricing.LFM)
                {
                    if (SelectedCurrency == Currency.AUD)
                        CongregationPremiumPaymentType = PaymentTypes.CongregationPremiumLFMAUD;
                    else if (SelectedCurrency == Currency.USD)
                        CongregationPremiumPaymentType = PaymentTypes.CongregationPremiumLFMUSD;
                }
                else
                {
                    if (SelectedCurrency == Currency.AUD)
                    {
                        if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 120)
                            CongregationPremiumPaymentType = PaymentTypes.CongregationStandardToPremiumPeriod3AUD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 240)
                            CongregationPremiumPaymentType = PaymentTypes.CongregationStandardToPremiumPeriod2AUD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days > 240)
                            CongregationPremiumPaymentType = PaymentTypes.CongregationStandardToPremiumPeriod1AUD;
                    }
                    else if (SelectedCurrency == Currency.USD)
                    {
                        if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 120)
                            CongregationPremiumPaymentType = PaymentTypes.CongregationStandardToPremiumPeriod3USD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 240)
                            CongregationPremiumPaymentType = PaymentTypes.CongregationStandardToPremiumPeriod2USD;
                        else if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days > 240)
                            CongregationPremiumPaymentType = PaymentTypes.CongregationStandardToPremiumPeriod1USD;
                    }
                }
            }
            else
            {
                // A premium key more than 30 days from expiry has nothing to buy in the premium
                // tier.
                CongregationPremiumPaymentType = PaymentTypes.None;
            }
        }

        /// <summary>
        /// Picks descriptions and button texts first by program status, then by key type and days
        /// left, using the same 30-day window as SetPaymentTypes. It also rebuilds PremiumYearsList
        /// on some paths. Not every path writes every string, so text from an earlier call can
        /// remain. For example, the COVersion path clears only the descriptions.
        /// </summary>
        private void UpdatePurchaseDescription()
        {
            //Default values
            if (
                JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.FreeTrial
                    ||
                (JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.None || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.FreeTrial || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Error)
                )
            {
                // End dates count one year from today, because there is no paid expiry to extend.
                // The program-status test means a free-trial program lands here even if its key
                // type would not.
                IndividualPurchaseDescription = CongregationStandardPurchaseDescription = JWSchedulerDataObject.ProgramUI.RegisterTo + JWSchedulerDataObject.ProgramUI.SPACECHAR + DateTime.Now.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                if(IsLimitedFinancialMeansEnabled)
                    CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.RegisterTo + JWSchedulerDataObject.ProgramUI.SPACECHAR + DateTime.Now.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                else
                {
                    // For non-LFM premium, the description is just the label. The end date, one or
                    // two years from today, comes from PremiumYearsList at the index in
                    // SelectedPremiumYears and is appended when the purchase is confirmed.
                    CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.RegisterTo;
                    PremiumYearsList = new List<string> { DateTime.Now.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat), DateTime.Now.AddYears(2).ToString(JWSchedulerDataObject.Settings.ShortDateFormat) };
                }

                CongregationStandardPurchaseButtonText = CongregationPremiumPurchaseButtonText = IndividualPurchaseButtonText = JWSchedulerDataObject.ProgramUI.Purchase;
            }
            else if(JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.COVersion)
            {
                // Only the descriptions are cleared. The button texts keep whatever an earlier
                // call set, or null if none did.
                IndividualPurchaseDescription = CongregationStandardPurchaseDescription = CongregationPremiumPurchaseDescription = "";
            }
            else
            {
                if (
                    JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.Individual || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualLFM || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.IndividualFree
                    )
                {
                    // Within 30 days, renewals and upgrades extend from the current expiry rather
                    // than from today, so the days still left are kept. A key expiring in 10 days
                    // renews to that expiry plus one year.
                    if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30)
                    {
                        IndividualPurchaseDescription = JWSchedulerDataObject.ProgramUI.RenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        CongregationStandardPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeRenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        CongregationStandardPurchaseButtonText = JWSchedulerDataObject.ProgramUI.UpgradeRenew;

                        CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeRenewUntil;
                        PremiumYearsList = new List<string> { JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat), JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(2).ToString(JWSchedulerDataObject.Settings.ShortDateFormat) };
                        CongregationPremiumPurchaseButtonText = JWSchedulerDataObject.ProgramUI.UpgradeRenew;
                    }
                    else
                    {
                        // More than 30 days out, individual renewal is not offered. The upgrades
                        // run only to the existing expiry, which matches the prorated Period
                        // payment types chosen for this case.
                        IndividualPurchaseDescription = JWSchedulerDataObject.ProgramUI.RenewAvailableWithin30DaysExpiry;
                        CongregationStandardPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        CongregationStandardPurchaseButtonText = JWSchedulerDataObject.ProgramUI.Upgrade;

                        CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        CongregationPremiumPurchaseButtonText = JWSchedulerDataObject.ProgramUI.Upgrade;
                    }

                    // LFM upgrades are charged the full LFM price rather than prorated, so their
                    // descriptions are overwritten to run one year from today. This applies even
                    // inside the 30-day window, replacing the expiry-based dates written just
                    // above.
                    if (IsLimitedFinancialMeansEnabled)
                    {
                        CongregationStandardPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeRenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + DateTime.Now.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeRenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + DateTime.Now.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                    }

                    IndividualPurchaseButtonText = JWSchedulerDataObject.ProgramUI.Renew;
                }
                else if (
                    JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandard || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandardLFM || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationStandardFree
                    )
                {
                    if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30)
                    {
                        // A standard key within 30 days. The individual tier is a
                        // downgrade-renewal and the standard tier a plain renewal, both running
                        // one year past the current expiry.
                        IndividualPurchaseDescription = JWSchedulerDataObject.ProgramUI.DowngradeRenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        CongregationStandardPurchaseDescription = JWSchedulerDataObject.ProgramUI.RenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);

                        CongregationPremiumPurchaseButtonText = JWSchedulerDataObject.ProgramUI.UpgradeRenew;
                        if (IsLimitedFinancialMeansEnabled)
                            CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeRenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        else
                        {
                            CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeRenewUntil;
                            PremiumYearsList = new List<string> { JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat), JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(2).ToString(JWSchedulerDataObject.Settings.ShortDateFormat) };
                        }
                    }
                    else
                    {
                        // More than 30 days out, both lower tiers only show the renewal-window
                        // message. Premium is an upgrade to the current expiry, priced by the
                        // standard-to-premium Period types.
                        IndividualPurchaseDescription = CongregationStandardPurchaseDescription = JWSchedulerDataObject.ProgramUI.RenewAvailableWithin30DaysExpiry;
                        CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        CongregationPremiumPurchaseButtonText = JWSchedulerDataObject.ProgramUI.Upgrade;
                    }

                    // The same LFM override as for individual keys: the premium upgrade is full
                    // price, so its end date counts from today.
                    if (IsLimitedFinancialMeansEnabled)
                        CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.UpgradeRenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + DateTime.Now.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);

                    IndividualPurchaseButtonText = JWSchedulerDataObject.ProgramUI.DowngradeRenew;
                    CongregationStandardPurchaseButtonText = JWSchedulerDataObject.ProgramUI.Renew;

                }
                else if (
                    JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationPremium || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationPremiumLFM || JWSchedulerDataObject.RegistrationKey.Type == RegistrationKeyTypes.CongregationPremiumFree
                    )
                {
                    // A premium key within 30 days. The two lower tiers become downgrade-renewals
                    // and premium a renewal, each one year past the current expiry. Non-LFM
                    // premium again takes its date from PremiumYearsList.
                    if ((JWSchedulerDataObject.RegistrationKey.ExpiryDate - DateTime.Now).Days <= 30)
                    {
                        IndividualPurchaseDescription = JWSchedulerDataObject.ProgramUI.DowngradeRenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        CongregationStandardPurchaseDescription = JWSchedulerDataObject.ProgramUI.DowngradeRenewUntil + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        if (IsLimitedFinancialMeansEnabled)
                            CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.RegisterTo + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        else
                        {
                            CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.RenewUntil;
                            PremiumYearsList = new List<string> { JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(1).ToString(JWSchedulerDataObject.Settings.ShortDateFormat), JWSchedulerDataObject.RegistrationKey.ExpiryDate.AddYears(2).ToString(JWSchedulerDataObject.Settings.ShortDateFormat) };
                        }
                    }
                    else
                    {
                        // More than 30 days out, all three descriptions show the renewal-window
                        // message. The CanRenew flags are all false here and SetPaymentTypes sets
                        // every type to None.
                        IndividualPurchaseDescription = CongregationStandardPurchaseDescription = CongregationPremiumPurchaseDescription = JWSchedulerDataObject.ProgramUI.RenewAvailableWithin30DaysExpiry;
                    }

                    IndividualPurchaseButtonText = JWSchedulerDataObject.ProgramUI.DowngradeRenew;
                    CongregationStandardPurchaseButtonText = JWSchedulerDataObject.ProgramUI.DowngradeRenew;
                    CongregationPremiumPurchaseButtonText = JWSchedulerDataObject.ProgramUI.Renew;
                }
            }
        }

        /// <summary>
        /// Both currencies always appear, whatever currency is selected, because GetPrice chooses
        /// the amount from its flag and uses the payment type only to pick the tier and kind of
        /// charge. A tier whose type is None shows "$0 USD / $0 AUD". A half-dollar AUD amount
        /// prints as, for example, 33.5.
        /// </summary>
        private void UpdatePrice()
        {
            IndividualPurchaseCost =
                "$" + GetPrice(RegistrationKeyTypes.Individual, false).ToString() + " USD" +
                " / " +
                "$" + GetPrice(RegistrationKeyTypes.Individual, true).ToString() + " AUD";

            CongregationStandardPurchaseCost =
                "$" + GetPrice(RegistrationKeyTypes.CongregationStandard, false).ToString() + " USD" +
                " / " +
                "$" + GetPrice(RegistrationKeyTypes.CongregationStandard, true).ToString() + " AUD";

            CongregationPremiumPurchaseCost =
                "$" + GetPrice(RegistrationKeyTypes.CongregationPremium, false).ToString() + " USD" +
                " / " +
                "$" + GetPrice(RegistrationKeyTypes.CongregationPremium, true).ToString() + " AUD";

            // With LFM selected, every cost gets the OrMore text appended after a space.
            if (IsLimitedFinancialMeansEnabled)
            {
                IndividualPurchaseCost += " " + JWSchedulerDataObject.ProgramUI.OrMore;
                CongregationStandardPurchaseCost += " " + JWSchedulerDataObject.ProgramUI.OrMore;
                CongregationPremiumPurchaseCost += " " + JWSchedulerDataObject.ProgramUI.OrMore;
            }
        }

        /// <summary>
        /// Each check matches the AUD and USD variant of a payment type together, so the result
        /// depends only on the kind of charge and the AUD flag. Prorated upgrades charge the full
        /// price gap for Period1, two-thirds for Period2 and one-third for Period3. USD is rounded
        /// up to a whole unit and AUD up to the nearest half.
        /// </summary>
        private double GetPrice(RegistrationKeyTypes registrationType, bool AUD)
        {
            if (registrationType == RegistrationKeyTypes.Individual)
            {
                if (IndividualPaymentType == PaymentTypes.IndividualAUD || IndividualPaymentType == PaymentTypes.IndividualUSD)
                {
                    if (!AUD)
                        return INDIVIDUAL_COST_USD;
                    else
                        return INDIVIDUAL_COST_AUD;
                }
                else if (IndividualPaymentType == PaymentTypes.IndividualLFMAUD || IndividualPaymentType == PaymentTypes.IndividualLFMUSD)
                {
                    if (!AUD)
                        return INDIVIDUAL_LFM_COST_USD;
                    else
                        return INDIVIDUAL_LFM_COST_AUD;
                }
            }
            else if (registrationType == RegistrationKeyTypes.CongregationStandard)
            {
                if (CongregationStandardPaymentType == PaymentTypes.CongregationStandardAUD || CongregationStandardPaymentType == PaymentTypes.CongregationStandardUSD)
                {
                    if (!AUD)
                        return CONGREGATION_STANDARD_COST_USD;
                    else
                        return CONGREGATION_STANDARD_COST_AUD;
                }
                else if (CongregationStandardPaymentType == PaymentTypes.CongregationStandardLFMAUD || CongregationStandardPaymentType == PaymentTypes.CongregationStandardLFMUSD)
                {
                    if (!AUD)
                        return CONGREGATION_STANDARD_LFM_COST_USD;
                    else
                        return CONGREGATION_STANDARD_LFM_COST_AUD;
                }
                else if (CongregationStandardPaymentType == PaymentTypes.IndividualToCongregationStandardPeriod1AUD || CongregationStandardPaymentType == PaymentTypes.IndividualToCongregationStandardPeriod1USD)
                {
                    // Period1, with more than 240 days left, charges the whole gap between the two
                    // tiers' full prices.
                    if (!AUD)
                        return CONGREGATION_STANDARD_COST_USD - INDIVIDUAL_COST_USD;
                    else
                        return CONGREGATION_STANDARD_COST_AUD - INDIVIDUAL_COST_AUD;
                }
                else if (CongregationStandardPaymentType == PaymentTypes.IndividualToCongregationStandardPeriod2AUD || CongregationStandardPaymentType == PaymentTypes.IndividualToCongregationStandardPeriod2USD)
                {
                    // With a gap of 50, two-thirds is 33.33. USD rounds up to 34. AUD computes
                    // 33.33 × 2 = 66.67, rounds up to 67 and halves it to 33.5.
                    if (!AUD)
                        return Math.Ceiling((CONGREGATION_STANDARD_COST_USD - INDIVIDUAL_COST_USD) * (2 / (double)3));
                    else
                        return Math.Ceiling((CONGREGATION_STANDARD_COST_AUD - INDIVIDUAL_COST_AUD) * (2 / (double)3) * 2) / 2;
                }
                else if (CongregationStandardPaymentType == PaymentTypes.IndividualToCongregationStandardPeriod3AUD || CongregationStandardPaymentType == PaymentTypes.IndividualToCongregationStandardPeriod3USD)
                {
                    // With a gap of 50, one-third is 16.67. USD rounds up to 17. AUD doubles it to
                    // 33.33, rounds up to 34 and halves it to 17.
                    if (!AUD)
                        return Math.Ceiling((CONGREGATION_STANDARD_COST_USD - INDIVIDUAL_COST_USD) * (1 / (double)3));
                    else
                        return Math.Ceiling((CONGREGATION_STANDARD_COST_AUD - INDIVIDUAL_COST_AUD) * (1 / (double)3) * 2) / 2;
                }
            }
            else if (registrationType == RegistrationKeyTypes.CongregationPremium)
            {
                if (CongregationPremiumPaymentType == PaymentTypes.CongregationPremiumAUD || CongregationPremiumPaymentType == PaymentTypes.CongregationPremiumUSD)
                {
                    if (!AUD)
                        return CONGREGATION_PREMIUM_COST_USD;
                    else
                        return CONGREGATION_PREMIUM_COST_AUD;
                }
                else if (CongregationPremiumPaymentType == PaymentTypes.CongregationPremium2YearsAUD || CongregationPremiumPaymentType == PaymentTypes.CongregationPremium2YearsUSD)
                {
                    // Two years cost exactly twice the one-year price, with no reduction.
                    if (!AUD)
                        return CONGREGATION_PREMIUM_COST_USD * 2;
                    else
                        return CONGREGATION_PREMIUM_COST_AUD * 2;
                }
                else if (CongregationPremiumPaymentType == PaymentTypes.CongregationPremiumLFMAUD || CongregationPremiumPaymentType == PaymentTypes.CongregationPremiumLFMUSD)
                {
                    if (!AUD)
                        return CONGREGATION_PREMIUM_LFM_COST_USD;
                    else
                        return CONGREGATION_PREMIUM_LFM_COST_AUD;
                }
                else if (CongregationPremiumPaymentType == PaymentTypes.IndividualToCongregationPremiumPeriod1AUD || CongregationPremiumPaymentType == PaymentTypes.IndividualToCongregationPremiumPeriod1USD)
                {
                    if (!AUD)
                        return CONGREGATION_PREMIUM_COST_USD - INDIVIDUAL_COST_USD;
                    else
                        return CONGREGATION_PREMIUM_COST_AUD - INDIVIDUAL_COST_AUD;
                }
                else if (CongregationPremiumPaymentType == PaymentTypes.IndividualToCongregationPremiumPeriod2AUD || CongregationPremiumPaymentType == PaymentTypes.IndividualToCongregationPremiumPeriod2USD)
                {
                    if (!AUD)
                        return Math.Ceiling((CONGREGATION_PREMIUM_COST_USD - INDIVIDUAL_COST_USD) * (2 / (double)3));
                    else
                        return Math.Ceiling((CONGREGATION_PREMIUM_COST_AUD - INDIVIDUAL_COST_AUD) * (2 / (double)3) * 2) / 2;
                }
                else if (CongregationPremiumPaymentType == PaymentTypes.IndividualToCongregationPremiumPeriod3AUD || CongregationPremiumPaymentType == PaymentTypes.IndividualToCongregationPremiumPeriod3USD)
                {
                    if (!AUD)
                        return Math.Ceiling((CONGREGATION_PREMIUM_COST_USD - INDIVIDUAL_COST_USD) * (1 / (double)3));
                    else
                        return Math.Ceiling((CONGREGATION_PREMIUM_COST_AUD - INDIVIDUAL_COST_AUD) * (1 / (double)3) * 2) / 2;
                }
                else if (CongregationPremiumPaymentType == PaymentTypes.CongregationStandardToPremiumPeriod1AUD || CongregationPremiumPaymentType == PaymentTypes.CongregationStandardToPremiumPeriod1USD)
                {
                    // Standard-to-premium upgrades use the gap between the premium and standard
                    // prices, prorated like the individual upgrades.
                    if (!AUD)
                        return CONGREGATION_PREMIUM_COST_USD - CONGREGATION_STANDARD_COST_USD;
                    else
                        return CONGREGATION_PREMIUM_COST_AUD - CONGREGATION_STANDARD_COST_AUD;
                }
                else if (CongregationPremiumPaymentType == PaymentTypes.CongregationStandardToPremiumPeriod2AUD || CongregationPremiumPaymentType == PaymentTypes.CongregationStandardToPremiumPeriod2USD)
                {
                    if (!AUD)
                        return Math.Ceiling((CONGREGATION_PREMIUM_COST_USD - CONGREGATION_STANDARD_COST_USD) * (2 / (double)3));
                    else
                        return Math.Ceiling((CONGREGATION_PREMIUM_COST_AUD - CONGREGATION_STANDARD_COST_AUD) * (2 / (double)3) * 2) / 2;
                }
                else if (CongregationPremiumPaymentType == PaymentTypes.CongregationStandardToPremiumPeriod3AUD || CongregationPremiumPaymentType == PaymentTypes.CongregationStandardToPremiumPeriod3USD)
                {
                    if (!AUD)
                        return Math.Ceiling((CONGREGATION_PREMIUM_COST_USD - CONGREGATION_STANDARD_COST_USD) * (1 / (double)3));
                    else
                        return Math.Ceiling((CONGREGATION_PREMIUM_COST_AUD - CONGREGATION_STANDARD_COST_AUD) * (1 / (double)3) * 2) / 2;
                }
            }

            // Reached for None, or for a type outside the requested tier's family. The caller then
            // shows and charges 0.
            return 0;
        }

        /// <summary>
        /// AUD links are looked up in a prebuilt collection keyed by the tier's payment type. USD
        /// links are built per request from the computed price. Any other currency, or an unlisted
        /// registration type under AUD, returns an empty string.
        /// </summary>
        private string GetPaymentLink(RegistrationKeyTypes registrationType)
        {
            if (SelectedCurrency == Currency.AUD)
            {
                if (registrationType == RegistrationKeyTypes.Individual)
                    return AUD_PAYMENT_LINKS[IndividualPaymentType];
                else if (registrationType == RegistrationKeyTypes.CongregationStandard)
                    return AUD_PAYMENT_LINKS[CongregationStandardPaymentType];
                else if (registrationType == RegistrationKeyTypes.CongregationPremium)
                    return AUD_PAYMENT_LINKS[CongregationPremiumPaymentType];
            }
            else if (SelectedCurrency == Currency.USD)
            {
                return CreateUSDPaymentLink(registrationType);
            }
            return "";
        }

        /// <summary>
        /// Always uses the USD price for the tier's current type. The description stays empty when
        /// the type is None or an AUD variant, which can happen only if the currency changed
        /// without SetPaymentTypes running again.
        /// </summary>
        private string CreateUSDPaymentLink(RegistrationKeyTypes registrationType)
        {
            double price = GetPrice(registrationType, false);
            string description = "";
            if (registrationType == RegistrationKeyTypes.Individual)
            {
                if (IndividualPaymentType == PaymentTypes.IndividualUSD)
                    description = "Individual";
                else if (IndividualPaymentType == PaymentTypes.IndividualLFMUSD)
                    description = "Individual (Limited Financial Means)";
            }
            else if (registrationType == RegistrationKeyTypes.CongregationStandard)
            {
                if (CongregationStandardPaymentType == PaymentTypes.CongregationStandardUSD)
                    description = "Congregation Standard";
                else if (CongregationStandardPaymentType == PaymentTypes.CongregationStandardLFMUSD)
                    description = "Congregation Standard (Limited Financial Means)";
                else if (
                    CongregationStandardPaymentType == PaymentTypes.IndividualToCongregationStandardPeriod1USD ||
                    CongregationStandardPaymentType == PaymentTypes.IndividualToCongregationStandardPeriod2USD ||
                    CongregationStandardPaymentType == PaymentTypes.IndividualToCongregationStandardPeriod3USD
                    )
                    description = "Individual to Congregation Standard";
            }
            else if (registrationType == RegistrationKeyTypes.CongregationPremium)
            {
                if (CongregationPremiumPaymentType == PaymentTypes.CongregationPremiumUSD)
                    description = "Congregation Premium";
                else if (CongregationPremiumPaymentType == PaymentTypes.CongregationPremium2YearsUSD)
                    description = "Congregation Premium (2 years)";
                else if (CongregationPremiumPaymentType == PaymentTypes.CongregationPremiumLFMUSD)
                    description = "Congregation Premium (Limited Financial Means)";
                else if (
                    CongregationPremiumPaymentType == PaymentTypes.IndividualToCongregationPremiumPeriod1USD ||
                    CongregationPremiumPaymentType == PaymentTypes.IndividualToCongregationPremiumPeriod2USD ||
                    CongregationPremiumPaymentType == PaymentTypes.IndividualToCongregationPremiumPeriod3USD
                    )
                    description = "Individual to Congregation Premium";
                else if (
                    CongregationPremiumPaymentType == PaymentTypes.CongregationStandardToPremiumPeriod1USD ||
                    CongregationPremiumPaymentType == PaymentTypes.CongregationStandardToPremiumPeriod2USD ||
                    CongregationPremiumPaymentType == PaymentTypes.CongregationStandardToPremiumPeriod3USD
                    )
                    description = "Congregation Standard to Congregation Premium";
            }

            // Spaces become '+' so the description can sit in the query string. Other characters,
            // such as the parentheses, are left as they are.
            description = description.Replace(" ", "+");

            // The format fills three placeholders: the computed amount, the encoded description,
            // and the congregation ID as the second custom field's value.
            return string.Format(
                "https://pay.pinpayments.com/PAYMENT_PAGE_ID?amount={0}&description={1}&success_url=https%3A%2F%2Fvendor-site.example%2Fthank-you-for-registering%2F&field1label=Country&amp;field2label=Congregation%20ID&amp;field2value={2}",
                    price,
                    description,
                    JWSchedulerDataObject.Congregation.ID
                    );
        }

        #endregion

        #region ICommand

        /// <summary>
        /// Each read of the property builds a new RelayCommand. Its can-execute test blocks a
        /// refresh while IsRefreshing is true.
        /// </summary>
        public ICommand RefreshRegisterationKey
        {
            get { return new RelayCommand(RefreshRegisterationKeyExecute, CanRefreshRegisterationKeyExecute); }
        }
        private bool CanRefreshRegisterationKeyExecute()
        {
            return !IsRefreshing;
        }
        /// <summary>
        /// The sequence is: raise the busy flag, await the server refresh, store its message,
        /// recompute payment data from the possibly new key, drop the flag, and only then report a
        /// failure. The tuple's first item is treated as success.
        /// </summary>
        private async void RefreshRegisterationKeyExecute()
        {
            IsRefreshing = true;

            var res = await JWSchedulerDataObject.RefreshRegistrationKeyAsync();
            RefreshErrorMessage = res.Item2;

            // Runs whether or not the refresh succeeded, so types, prices and CanRenew
            // notifications always match whatever key the data object now holds.
            UpdatePaymentData();

            IsRefreshing = false;

            if (!res.Item1)
            {
                // The problem dialog binds to this instance, so it can use Reconnect and the
                // connection-test commands. IsRefreshing is already false by then, so a retry is
                // possible from inside the dialog.
                Application.Current.Dispatcher.Invoke(() => {
                    var registrationConnectionProblem = new InternetConnectionProblemView()
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    registrationConnectionProblem.ShowDialog();
                });
            }
        }

        public ICommand Reconnect
        {
            get { return new RelayCommand(ReconnectExecute); }
        }
        /// <summary>
        /// Keeps IsRefreshing set through a one-second pause and the license-server reconnect,
        /// which blocks the refresh command meanwhile. It does not recompute payment data.
        /// </summary>
        private async void ReconnectExecute()
        {
            IsRefreshing = true;
            await Task.Delay(1000);
            await JWSchedulerDataObject.LoadLicenseServerConnectionAsync();
            IsRefreshing = false;
        }

        public ICommand OpenLimitedFinancialMeans
        {
            get { return new RelayCommand(OpenLimitedFinancialMeansExecute); }
        }
        /// <summary>
        /// The qualification flag is cleared before the dialog opens, so the dialog starts
        /// unconfirmed each time.
        /// </summary>
        private void OpenLimitedFinancialMeansExecute()
        {
            QualifyForLimitedFinancialMeans = false;
            bool? response = new RegistrationLimitedFinancialMeansView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();

            // Only an explicit true result selects LFM. A result of false or null, for example
            // from closing the window, resets pricing to Standard. UpdatePaymentData runs in every
            // case, because the SelectedPricing setter does not recompute anything.
            if (response == true)
                SelectedPricing = Pricing.LFM;
            else
                SelectedPricing = Pricing.Standard;

            UpdatePaymentData();
        }
        
        public ICommand DisableLimitedFinancialMeans
        {
            get { return new RelayCommand(DisableLimitedFinancialMeansExecute); }
        }
        /// <summary>
        /// Goes back to standard pricing and rebuilds all types, prices and descriptions to match.
        /// </summary>
        private void DisableLimitedFinancialMeansExecute()
        {
            SelectedPricing = Pricing.Standard;
            UpdatePaymentData();
        }

        public ICommand OpenRegistrationTypes
        {
            get { return new RelayCommand(OpenRegistrationTypesExecute); }
        }
        /// <summary>
        /// Shows the features dialog modally, owned by the main window and bound to this instance.
        /// </summary>
        private void OpenRegistrationTypesExecute()
        {
            Application.Current.Dispatcher.Invoke(() => {
                var registrationFeatures = new RegistrationFeaturesView()
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                };
                registrationFeatures.ShowDialog();
            });
        }

        public ICommand IndividualPurchase
        {
            get { return new RelayCommand(IndividualPurchaseExecute, CanIndividualPurchaseExecute); }
        }
        /// <summary>
        /// Also blocked for the sample congregation, whatever the key allows.
        /// </summary>
        private bool CanIndividualPurchaseExecute()
        {
            return CanRenewIndividual && !JWSchedulerDataObject.Congregation.Sample;
        }
        /// <summary>
        /// Fills the confirmation fields and builds the link before the dialog opens. The
        /// individual license is shown as licensed to the settings email, while the congregation
        /// tiers use the congregation ID.
        /// </summary>
        private void IndividualPurchaseExecute()
        {
            IsPurchasingCongregationLicense = false;

            ConfirmationType = JWSchedulerDataObject.ProgramUI.Individual;
            ConfirmationDescription = IndividualPurchaseDescription;
            ConfirmationLicensedTo = JWSchedulerDataObject.Settings.Email;
            ConfirmationAmount = IndividualPurchaseCost;

            PaymentLink = GetPaymentLink(RegistrationKeyTypes.Individual);
            bool? response = new RegistrationPurchaseConfirmView() {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            // Only an explicit true from the confirmation dialog continues. False or null ends the
            // purchase without opening anything.
            if (response == true)
            {
                try
                {
                    //Wait 3 seconds before opening payment link
                    Task.Delay(3000).ContinueWith(_ => Process.Start(PaymentLink));
                    // The delayed continuation is not awaited, so the waiting dialog appears at
                    // once and stays modal while the link opens about three seconds later on a
                    // thread-pool thread.
                    new RegistrationPurchaseWaitingView()
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                }
                catch (Exception)
                {
                    // The second attempt passes the link to explorer.exe as an argument instead of
                    // starting it directly.
                    try
                    {
                        Process.Start("explorer.exe", PaymentLink);
                    }
                    catch (Exception)
                    {
                        // The last resort is an error dialog, shown through the dispatcher, with
                        // steps for setting a default web browser.
                        Application.Current.Dispatcher.Invoke(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.ComputerCannotOpenLink + Environment.NewLine +
                            "1) Click Start > Settings > Apps > Default apps" + Environment.NewLine +
                            "2) Under Web browser, change to Google Chrome or Microsoft Edge") {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog());
                    }
                }
            }
        }

        public ICommand CongregationStandardPurchase
        {
            get { return new RelayCommand(CongregationStandardPurchaseExecute, CanCongregationStandardPurchaseExecute); }
        }
        private bool CanCongregationStandardPurchaseExecute()
        {
            return CanRenewCongregationStandard && !JWSchedulerDataObject.Congregation.Sample;
        }
        /// <summary>
        /// The same flow as the individual purchase, but licensed to the congregation ID and marked
        /// as a congregation purchase.
        /// </summary>
        private void CongregationStandardPurchaseExecute()
        {
            IsPurchasingCongregationLicense = true;

            ConfirmationType = JWSchedulerDataObject.ProgramUI.CongregationStandard;
            ConfirmationDescription = CongregationStandardPurchaseDescription;
            ConfirmationLicensedTo = JWSchedulerDataObject.Congregation.ID;
            ConfirmationAmount = CongregationStandardPurchaseCost;

            PaymentLink = GetPaymentLink(RegistrationKeyTypes.CongregationStandard);
            bool? response = new RegistrationPurchaseConfirmView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (response == true)
            {
                try
                {
                    //Wait 3 seconds before opening payment link
                    Task.Delay(3000).ContinueWith(_ => Process.Start(PaymentLink));
                    new RegistrationPurchaseWaitingView()
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                }
                catch (Exception)
                {
                    try
                    {
                        Process.Start("explorer.exe", PaymentLink);
                    }
                    catch (Exception)
                    {
                        Application.Current.Dispatcher.Invoke(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.ComputerCannotOpenLink + Environment.NewLine +
                            "1) Click Start > Settings > Apps > Default apps" + Environment.NewLine +
                            "2) Under Web browser, change to Google Chrome or Microsoft Edge")
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog());
                    }
                }
            }
        }

        public ICommand CongregationPremiumPurchase
        {
            get { return new RelayCommand(CongregationPremiumPurchaseExecute, CanCongregationPremiumPurchaseExecute); }
        }
        private bool CanCongregationPremiumPurchaseExecute()
        {
            return CanRenewCongregationPremium && !JWSchedulerDataObject.Congregation.Sample;
        }
        private void CongregationPremiumPurchaseExecute()
        {
            IsPurchasingCongregationLicense = true;

            ConfirmationType = JWSchedulerDataObject.ProgramUI.CongregationPremium;
            // Any value other than 1, such as -1 when nothing is selected, becomes 0, which keeps
            // the index inside the two-entry PremiumYearsList. If the value changes, the setter
            // re-runs SetPaymentTypes and UpdatePrice before the confirmation fields read them.
            if (SelectedPremiumYears != 1) SelectedPremiumYears = 0;
            // Only full-price one-year or two-year types get the chosen end date appended. LFM and
            // upgrade descriptions already contain their dates.
            if (IsPremiumPurchaseOrRenew)
                ConfirmationDescription = CongregationPremiumPurchaseDescription + " " + PremiumYearsList[SelectedPremiumYears];
            else
                ConfirmationDescription = CongregationPremiumPurchaseDescription;
            ConfirmationLicensedTo = JWSchedulerDataObject.Congregation.ID;
            ConfirmationAmount = CongregationPremiumPurchaseCost;

            // Built after the year selection is clamped, so the link's type and price match the
            // confirmation text.
            PaymentLink = GetPaymentLink(RegistrationKeyTypes.CongregationPremium);
            bool? response = new RegistrationPurchaseConfirmView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
            if (response == true)
            {
                try
                {
                    //Wait 3 seconds before opening payment link
                    Task.Delay(3000).ContinueWith(_ => Process.Start(PaymentLink));
                    new RegistrationPurchaseWaitingView()
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                }
                catch (Exception)
                {
                    try
                    {
                        Process.Start("explorer.exe", PaymentLink);
                    }
                    catch (Exception)
                    {
                        Application.Current.Dispatcher.Invoke(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.ComputerCannotOpenLink + Environment.NewLine +
                            "1) Click Start > Settings > Apps > Default apps" + Environment.NewLine +
                            "2) Under Web browser, change to Google Chrome or Microsoft Edge")
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        }.ShowDialog());
                    }
                }
            }
        }

        public ICommand ShowRefundPolicy
        {
            get { return new RelayCommand(ShowRefundPolicyExecute); }
        }
        /// <summary>
        /// Opens the document named by the constant, falls back to explorer.exe, and finally shows
        /// the same browser-settings error. The license agreement and privacy policy commands below
        /// follow the same three steps.
        /// </summary>
        private void ShowRefundPolicyExecute()
        {
            try
            {
                Process.Start(REFUND_POLICY_FILENAME);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start("explorer.exe", REFUND_POLICY_FILENAME);
                }
                catch (Exception)
                {
                    Application.Current.Dispatcher.Invoke(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.ComputerCannotOpenLink + Environment.NewLine +
                        "1) Click Start > Settings > Apps > Default apps" + Environment.NewLine +
                        "2) Under Web browser, change to Google Chrome or Microsoft Edge")
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog());
                }
            }
        }

        public ICommand ShowLicenseAgreement
        {
            get { return new RelayCommand(ShowLicenseAgreementExecute); }
        }
        private void ShowLicenseAgreementExecute()
        {
            try
            {
                Process.Start(LICENSE_AGREEMENT_FILENAME);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start("explorer.exe", LICENSE_AGREEMENT_FILENAME);
                }
                catch (Exception)
                {
                    Application.Current.Dispatcher.Invoke(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.ComputerCannotOpenLink + Environment.NewLine +
                        "1) Click Start > Settings > Apps > Default apps" + Environment.NewLine +
                        "2) Under Web browser, change to Google Chrome or Microsoft Edge")
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog());
                }
            }
        }

        public ICommand ShowPrivacyPolicy
        {
            get { return new RelayCommand(ShowPrivacyPolicyExecute); }
        }
        private void ShowPrivacyPolicyExecute()
        {
            try
            {
                Process.Start(PRIVACY_POLICY_FILENAME);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start("explorer.exe", PRIVACY_POLICY_FILENAME);
                }
                catch (Exception)
                {
                    Application.Current.Dispatcher.Invoke(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.ComputerCannotOpenLink + Environment.NewLine +
                        "1) Click Start > Settings > Apps > Default apps" + Environment.NewLine +
                        "2) Under Web browser, change to Google Chrome or Microsoft Edge")
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog());
                }
            }
        }
        #endregion

        #region Test Internet Connection

        /// <summary>
        /// True from the start to the end of a connection test run.
        /// </summary>
        public bool Testing
        {
            get { return _testing; }
            set
            {
                if (_testing != value)
                {
                    _testing = value;
                    RaisePropertyChanged("Testing");
                }
            }
        }

        /// <summary>
        /// Each DNS and Connect result is null before its check has run, true if the check
        /// succeeded, and false if it threw.
        /// </summary>
        private bool? _test1DNS = null;
        public bool? Test1DNS
        {
            get { return _test1DNS; }
            set
            {
                if (_test1DNS != value)
                {
                    _test1DNS = value;
                    RaisePropertyChanged("Test1DNS");
                }
            }
        }
        private bool? _test2DNS = null;
        public bool? Test2DNS
        {
            get { return _test2DNS; }
            set
            {
                if (_test2DNS != value)
                {
                    _test2DNS = value;
                    RaisePropertyChanged("Test2DNS");
                }
            }
        }
        private bool? _test3DNS = null;
        public bool? Test3DNS
        {
            get { return _test3DNS; }
            set
            {
                if (_test3DNS != value)
                {
                    _test3DNS = value;
                    RaisePropertyChanged("Test3DNS");
                }
            }
        }
        private bool? _test4DNS = null;
        public bool? Test4DNS
        {
            get { return _test4DNS; }
            set
            {
                if (_test4DNS != value)
                {
                    _test4DNS = value;
                    RaisePropertyChanged("Test4DNS");
                }
            }
        }
        private bool? _test5DNS = null;
        public bool? Test5DNS
        {
            get { return _test5DNS; }
            set
            {
                if (_test5DNS != value)
                {
                    _test5DNS = value;
                    RaisePropertyChanged("Test5DNS");
                }
            }
        }

        private bool? _test1Connect = null;
        public bool? Test1Connect
        {
            get { return _test1Connect; }
            set
            {
                if (_test1Connect != value)
                {
                    _test1Connect = value;
                    RaisePropertyChanged("Test1Connect");
                }
            }
        }
        private bool? _test2Connect = null;
        public bool? Test2Connect
        {
            get { return _test2Connect; }
            set
            {
                if (_test2Connect != value)
                {
                    _test2Connect = value;
                    RaisePropertyChanged("Test2Connect");
                }
            }
        }
        private bool? _test3Connect = null;
        public bool? Test3Connect
        {
            get { return _test3Connect; }
            set
            {
                if (_test3Connect != value)
                {
                    _test3Connect = value;
                    RaisePropertyChanged("Test3Connect");
                }
            }
        }
        private bool? _test4Connect = null;
        public bool? Test4Connect
        {
            get { return _test4Connect; }
            set
            {
                if (_test4Connect != value)
                {
                    _test4Connect = value;
                    RaisePropertyChanged("Test4Connect");
                }
            }
        }
        private bool? _test5Connect = null;
        public bool? Test5Connect
        {
            get { return _test5Connect; }
            set
            {
                if (_test5Connect != value)
                {
                    _test5Connect = value;
                    RaisePropertyChanged("Test5Connect");
                }
            }
        }

        public ICommand ShowTestInternetConnection
        {
            get { return new RelayCommand(ShowTestInternetConnectionExecute); }
        }
        /// <summary>
        /// Opens the connection-test dialog modally. The dialog binds to this instance, so it sees
        /// the Test flags and can start TestInternetConnection.
        /// </summary>
        private void ShowTestInternetConnectionExecute()
        {
            new TestInternetConnectionView()
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            }.ShowDialog();
        }

        public ICommand TestInternetConnection
        {
            get { return new RelayCommand(TestInternetConnectionExecute); }
        }
        private async void TestInternetConnectionExecute()
        {
            // Clears all ten results to null first, so a rerun does not show results from the
            // previous run while the new checks are pending.
            Test1DNS = Test2DNS = Test3DNS = Test4DNS = Test5DNS = Test1Connect = Test2Connect = Test3Connect = Test4Connect = Test5Connect = null;
            Testing = true;

            // Each check runs on the thread pool and is awaited before the next starts, so the ten
            // run one after another. The result setters, and the change notifications they raise,
            // run on those pool threads.
            await Task.Run(() => {
                try
                {
                    // Only name resolution is tested here. Any exception from GetHostEntry records
                    // false.
                    Dns.GetHostEntry("microsoft.com");
                    Test1DNS = true;
                }
                catch (Exception)
                {
                    Test1DNS = false;
                }
            });

            await Task.Run(() => {
                try
                {
                    Dns.GetHostEntry("google.com");
                    Test2DNS = true;
                }
                catch (Exception)
                {
                    Test2DNS = false;
                }
            });

            await Task.Run(() => {
                try
                {
                    // The host comes from the sharing region whose ID matches the configured
                    // region. If no region matches, FirstOrDefault returns null, and the exception
                    // that follows is caught and recorded as false.
                    Dns.GetHostEntry((JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion).CloudFunction + ".cloudfunctions.net").TrimStart("https://".ToCharArray()));
                    Test3DNS = true;
                }
                catch (Exception)
                {
                    Test3DNS = false;
                }
            });

            await Task.Run(() => {
                try
                {
                    Dns.GetHostEntry("main-backend.example");
                    Test4DNS = true;
                }
                catch (Exception)
                {
                    Test4DNS = false;
                }
            });

            await Task.Run(() => {
                try
                {
                    Dns.GetHostEntry("keys-backend.example");
                    Test5DNS = true;
                }
                catch (Exception)
                {
                    Test5DNS = false;
                }
            });

            await Task.Run(() => {
                try
                {
                    // Keep-alive is off and the timeout is three seconds, so each check opens its
                    // own connection and a stalled host fails quickly. GetResponse throws for
                    // error status codes such as 404, so those also record false.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.microsoft.com");
                    request.KeepAlive = false;
                    request.Timeout = 3000;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        Test1Connect = true;
                }
                catch (Exception)
                {
                    Test1Connect = false;
                }
            });

            await Task.Run(() => {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.google.com");
                    request.KeepAlive = false;
                    request.Timeout = 3000;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        Test2Connect = true;
                }
                catch (Exception)
                {
                    Test2Connect = false;
                }
            });

            await Task.Run(() => {
                try
                {
                    // Uses the same region lookup as the third DNS check, so a region with no
                    // match again ends up false.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(JWSchedulerDataObject.SharingRegions.FirstOrDefault(x => x.ID == JWSchedulerDataObject.Settings.SharingServerRegion).CloudFunction + ".cloudfunctions.net");
                    request.KeepAlive = false;
                    request.Timeout = 3000;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        Test3Connect = true;
                }
                catch (Exception)
                {
                    Test3Connect = false;
                }
            });

            await Task.Run(() => {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://main-backend.example");
                    request.KeepAlive = false;
                    request.Timeout = 3000;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        Test4Connect = true;
                }
                catch (Exception)
                {
                    Test4Connect = false;
                }
            });

            await Task.Run(() => {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://keys-backend.example");
                    request.KeepAlive = false;
                    request.Timeout = 3000;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        Test5Connect = true;
                }
                catch (Exception)
                {
                    Test5Connect = false;
                }
            });

            // Cleared only after all ten checks have finished, because every Task.Run above is
            // awaited in turn.
            Testing = false;
        }

        #endregion
    }
}

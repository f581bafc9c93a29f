
/*
 * Renders an affiliate's dashboard as a set of tabs. The selected tab and the purchases page index
 * are kept in the App's current locator, not in this component. Every data property reads through
 * the cascaded App on each access, so the view holds no state of its own and re-renders from
 * whatever the App holds. Choosing a tab or a purchases page does not switch content directly: it
 * dispatches a navigation command with a new locator, and the next render reads the tab and page
 * back from App.Locator. Sections that depend on fetched data are wrapped in Loader components
 * driven by the App's resolved flags.
 */
namespace calsalia.com.client.Components
{
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Collections.Immutable;
    using System.ComponentModel.DataAnnotations;
    using System.Linq.Expressions;
    using Microsoft.JSInterop;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.AspNetCore.Components.WebAssembly.Http;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Localization;
    using Microsoft.Extensions.Logging;
    using Microsoft.AspNetCore.Authorization;
    using calsalia.com.client.Components.Common;
    using calsalia.com.client;
    using calsalia.com.client.Components;
    using calsalia.com.client.Pages;
    using calsalia.com.client.Pages.Admin;

    public partial class AffiliateDashboardView : BaseComponent
    {

        /// <summary>
        /// Because the localizer is typed on AffiliateDashboardPage, keys are looked up in that
        /// page's resources rather than this component's.
        /// </summary>
        [global::Microsoft.AspNetCore.Components.InjectAttribute] private Microsoft.Extensions.Localization.IStringLocalizer<calsalia.com.client.Pages.AffiliateDashboardPage> Loc { get; set; }

        /// <summary>
        /// The integer passed with each builder call is the sequence number Blazor uses to match
        /// frames between renders, so each call site keeps a constant number. Conditional and
        /// looped blocks such as the edit button and the promo code rows rely on that to diff
        /// correctly.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The Tabs component is controlled from outside: SelectedItem comes from the locator,
            // and selection moves only through the change callback below.
            __builder.OpenComponent<calsalia.com.client.Components.Common.Tabs>(0);
            __builder.AddAttribute(1, "SelectedItem", (object)
                          Locator.Tab

            );
            // The new tab is checked as an AffiliateDashboardTab and turned into that tab's
            // default locator by AffiliateDashboardHelper, then dispatched as navigation. Only the
            // tab is passed to the helper, so a page index chosen on the Purchases tab is not
            // carried into the new locator.
            __builder.AddAttribute(2, "OnSelectedItemChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<object>(this, 
                                                                                          newTab => DispatchCommand(app => app.NavigateToAffiliateDashboard(AffiliateDashboardHelper.GetDefaultLocator(newTab.VerifyType<AffiliateDashboardTab>())))

            ));
            // Six TabItems follow, one for each AffiliateDashboardTab value used here; the Home
            // item holds both the account details card and the summary card.
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<calsalia.com.client.Components.Common.TabItem>(4);
                __builder2.AddAttribute(5, "Header", (string)(
                      Loc["Home"]

                ));
                __builder2.AddAttribute(6, "Model", (object)
                                   AffiliateDashboardTab.Home

                );
                __builder2.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(8, "div");
                    __builder3.AddAttribute(9, "class", "column gap_5x tablet-row");
                    __builder3.OpenElement(10, "div");
                    __builder3.AddAttribute(11, "class", "card column gap_4x");
                    __builder3.OpenElement(12, "div");
                    __builder3.AddAttribute(13, "class", "row space-between gap_2x");
                    __builder3.OpenElement(14, "h3");
                    __builder3.AddContent(15, 
                             Loc["Account Details"]

                    );
                    __builder3.CloseElement();
                    // The edit button is rendered only once the affiliate is resolved, because its
                    // command hands this.Affiliate to the edit modal.
                    if (IsAffiliateResolved)
                    {

                    __builder3.OpenComponent<calsalia.com.client.Components.Common.Button>(16);
                    __builder3.AddAttribute(17, "ButtonStyle", Common.ButtonStyle.Secondary);
                    // A new Command is built on every render; its lambda reads Affiliate when it
                    // runs, so the modal gets the App's current affiliate at click time.
                    __builder3.AddAttribute(18, "Command", (IAction<App>)new Command<App>(app => AffiliateDashboardHelper.OpenEditAffiliateDetailsModal(app, this.Affiliate)));
                    __builder3.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddContent(20, 
                                          Loc["Edit Details"]

                        );
                    }
                    ));
                    __builder3.CloseComponent();
                    }

                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(21, "\r\n                ");
                    __builder3.OpenComponent<calsalia.com.client.Components.Loader>(22);
                    // Both Home cards pass the inverse of IsAffiliateResolved, so they leave the
                    // loading state together when the current affiliate arrives.
                    __builder3.AddAttribute(23, "IsLoading", !IsAffiliateResolved);
                    __builder3.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<calsalia.com.client.Components.KeyValueList>(25);
                        __builder4.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<calsalia.com.client.Components.KeyValueListItem>(27);
                            __builder5.AddAttribute(28, "Key", (string)(
                                        Loc["Affiliate Id"]

                            ));
                            __builder5.AddAttribute(29, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.AddContent(30, 
                                                               this.Affiliate.Id

                                );
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(31, "\r\n                        ");
                            __builder5.OpenComponent<calsalia.com.client.Components.KeyValueListItem>(32);
                            __builder5.AddAttribute(33, "Key", (string)(
                                        Loc["Website Url"]

                            ));
                            __builder5.AddAttribute(34, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.AddContent(35, 
                                                                 this.Affiliate.WebsiteUrl

                                );
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(36, "\r\n                        ");
                            __builder5.OpenComponent<calsalia.com.client.Components.KeyValueListItem>(37);
                            __builder5.AddAttribute(38, "Key", (string)(
                                        Loc["Payouts"]

                            ));
                            __builder5.AddAttribute(39, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                // The Payouts value is a labelled account string from
                                // GetPaymentSystemAccount below. It is empty for payment systems
                                // that method does not match.
                                __builder6.AddContent(40, 
                                                             GetPaymentSystemAccount()

                                );
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(41, "\r\n                        ");
                            __builder5.OpenComponent<calsalia.com.client.Components.KeyValueListItem>(42);
                            __builder5.AddAttribute(43, "Key", (string)(
                                        Loc["Contacts"]

                            ));
                            __builder5.AddAttribute(44, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.AddContent(45, 
                                                              this.Affiliate.Contacts

                                );
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(46, "\r\n                        ");
                            __builder5.OpenComponent<calsalia.com.client.Components.KeyValueListItem>(47);
                            __builder5.AddAttribute(48, "Key", (string)(
                                        Loc["Comission"]

                            ));
                            __builder5.AddAttribute(49, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                // The commission is written as its raw value followed by a literal
                                // percent sign, e.g. 15 renders as 15%.
                                __builder6.AddContent(50, 
                                                               this.Affiliate.Comission

                                );
                                __builder6.AddContent(51, "%");
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(52, "  \r\n            ");
                    __builder3.OpenElement(53, "div");
                    __builder3.AddAttribute(54, "class", "card column gap_4x");
                    __builder3.OpenElement(55, "h3");
                    __builder3.AddContent(56, 
                             Loc["Summary"]

                    );
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(57, "\r\n                ");
                    __builder3.OpenComponent<calsalia.com.client.Components.Loader>(58);
                    __builder3.AddAttribute(59, "IsLoading", !IsAffiliateResolved);
                    __builder3.AddAttribute(60, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<calsalia.com.client.Components.KeyValueList>(61);
                        __builder4.AddAttribute(62, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<calsalia.com.client.Components.KeyValueListItem>(63);
                            __builder5.AddAttribute(64, "Key", (string)(
                                        Loc["Unpaid Comission"]

                            ));
                            __builder5.AddAttribute(65, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenElement(66, "span");
                                __builder6.AddAttribute(67, "class", "amount_positive");
                                // F2 fixes two decimal places, so 12.5 renders as 12.50, followed
                                // by a literal $. The decimal separator follows the current
                                // culture.
                                __builder6.AddContent(68, 
                                               Summary.UnpaidComission.ToString("F2")

                                );
                                __builder6.AddContent(69, "$");
                                __builder6.CloseElement();
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(70, "\r\n                        ");
                            __builder5.OpenComponent<calsalia.com.client.Components.KeyValueListItem>(71);
                            __builder5.AddAttribute(72, "Key", (string)(
                                        Loc["Lifetime Comission"]

                            ));
                            __builder5.AddAttribute(73, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenElement(74, "span");
                                // Uses the same F2 formatting as the unpaid amount, but without
                                // the amount_positive class.
                                __builder6.AddContent(75, 
                                       Summary.LifetimeComission.ToString("F2")

                                );
                                __builder6.AddContent(76, "$");
                                __builder6.CloseElement();
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(77, "\r\n                        ");
                            __builder5.OpenComponent<calsalia.com.client.Components.KeyValueListItem>(78);
                            __builder5.AddAttribute(79, "Key", (string)(
                                        Loc["Affiliated Users"]

                            ));
                            __builder5.AddAttribute(80, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenElement(81, "span");
                                __builder6.AddAttribute(82, "class", "amount_positive");
                                // Counts are added as plain values, with no number formatting.
                                __builder6.AddContent(83, 
                                               Summary.AffiliatedUserCount

                                );
                                __builder6.CloseElement();
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(84, "\r\n                        ");
                            __builder5.OpenComponent<calsalia.com.client.Components.KeyValueListItem>(85);
                            __builder5.AddAttribute(86, "Key", (string)(
                                        Loc["Unique Entries"]

                            ));
                            __builder5.AddAttribute(87, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenElement(88, "span");
                                __builder6.AddAttribute(89, "class", "amount_positive");
                                __builder6.AddContent(90, 
                                               Summary.UniqueEntryCount

                                );
                                __builder6.CloseElement();
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(91, "\r\n    ");
                __builder2.OpenComponent<calsalia.com.client.Components.Common.TabItem>(92);
                __builder2.AddAttribute(93, "Header", (string)(
                      Loc["Purchases"]

                ));
                __builder2.AddAttribute(94, "Model", (object)
                                   AffiliateDashboardTab.Purchases

                );
                __builder2.AddAttribute(95, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // The purchases are read only once their first page has come.
                    __builder3.OpenComponent<calsalia.com.client.Components.Loader>(130);
                    // The Loader is gated by the App's flag for the current affiliate's purchases.
                    // AffiliatedPurchasesView still checks each page on its own.
                    __builder3.AddAttribute(131, "IsLoading", !this.App.IsCurrentAffiliatePurchasesResolved);
                    __builder3.AddAttribute(132, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<calsalia.com.client.Components.AffiliatedPurchasesView>(96);
                    // The page index comes from the locator, the same source as the selected tab,
                    // so it survives re-renders as long as the locator is unchanged.
                    __builder3.AddAttribute(97, "PageIndex", Locator.PageIndex);
                    // Purchases are looked up by CurrentAffiliateId, which is the same id that
                    // AffiliateId exposes.
                    __builder3.AddAttribute(98, "Purchases", this.App.GetAffiliatePurchases(this.App.CurrentAffiliateId));
                    // Paging builds a locator pinned to the Purchases tab with the new index; e.g.
                    // choosing page 3 navigates to (Purchases, 3). The child shows that page only
                    // after this component renders again with the updated PageIndex.
                    __builder3.AddAttribute(99, "OnSelectedPageIndexChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, 
                                                                                                                      pageIndex => DispatchCommand(app => app.NavigateToAffiliateDashboard(new AffiliateDashboardLocator(AffiliateDashboardTab.Purchases, pageIndex)))

                    ));
                    __builder3.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(100, "\r\n    ");
                __builder2.OpenComponent<calsalia.com.client.Components.Common.TabItem>(101);
                __builder2.AddAttribute(102, "Header", (string)(
                      Loc["Entries"]

                ));
                __builder2.AddAttribute(103, "Model", (object)
                                   AffiliateDashboardTab.Entries

                );
                __builder2.AddAttribute(104, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddMarkupContent(105, "<span>In development...</span>");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(106, "\r\n\r\n    ");
                __builder2.OpenComponent<calsalia.com.client.Components.Common.TabItem>(107);
                __builder2.AddAttribute(108, "Header", (string)(
                      Loc["Banners"]

                ));
                __builder2.AddAttribute(109, "Model", (object)
                                   AffiliateDashboardTab.Banners

                );
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(110, "\r\n    ");
                __builder2.OpenComponent<calsalia.com.client.Components.Common.TabItem>(111);
                __builder2.AddAttribute(112, "Header", (string)(
                      Loc["Links"]

                ));
                __builder2.AddAttribute(113, "Model", (object)
                                   AffiliateDashboardTab.Links

                );
                __builder2.AddAttribute(114, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(115, "div");
                    __builder3.AddAttribute(116, "class", "card container column gap_4x");
                    __builder3.OpenElement(117, "h3");
                    __builder3.AddContent(118, 
                             Loc["Affiliate Links"]

                    );
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(119, "\r\n            ");
                    __builder3.OpenComponent<calsalia.com.client.Components.AffiliateLinksView>(120);
                    // Only the current affiliate id is handed to the links view.
                    __builder3.AddAttribute(121, "AffiliateId", AffiliateId);
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(122, "\r\n    ");
                __builder2.OpenComponent<calsalia.com.client.Components.Common.TabItem>(123);
                __builder2.AddAttribute(124, "Header", (string)(
                      Loc["Promo Codes"]

                ));
                __builder2.AddAttribute(125, "Model", (object)
                                   AffiliateDashboardTab.PromoCodes

                );
                __builder2.AddAttribute(126, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // AffiliatePromoCodes is keyed by affiliate id, and a missing key means the
                    // codes are not yet available. If the lookup fails, promoCodes is left at its
                    // default. isResolved therefore both drives the Loader and guards the loop
                    // below.
                    var isResolved = this.App.AffiliatePromoCodes.TryGetValue(AffiliateId, out var promoCodes);

                    __builder3.OpenComponent<calsalia.com.client.Components.Loader>(127);
                    __builder3.AddAttribute(128, "IsLoading", !isResolved);
                    __builder3.AddAttribute(129, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                         if (isResolved)
                        {

                        __builder4.OpenElement(130, "div");
                        __builder4.AddAttribute(131, "class", "card container column gap_4x align-self_left");
                        __builder4.OpenElement(132, "h3");
                        __builder4.AddContent(133, 
                                 Loc["Promo Codes"]

                        );
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(134, "\r\n                            ");
                        __builder4.OpenElement(135, "div");
                        __builder4.AddAttribute(136, "class", "column gap_2x");
                             // An empty collection still renders the card and heading, just with
                             // no rows.
                             foreach (var promoCode in promoCodes)
                            {

                        __builder4.OpenElement(137, "div");
                        __builder4.AddAttribute(138, "class", "row centered gap_2x");
                        __builder4.OpenElement(139, "span");
                        __builder4.AddAttribute(140, "class", "bold");
                        __builder4.AddContent(141, 
                                                 promoCode.PromoCodeString

                        );
                        __builder4.CloseElement();
                        __builder4.AddMarkupContent(142, "\r\n                                        ");
                        __builder4.OpenElement(143, "span");
                        // A discount shows as a minus sign, the value and a percent sign, e.g. 10
                        // becomes -10%.
                        __builder4.AddContent(144, "-");
                        __builder4.AddContent(145, 
                                             promoCode.Discount

                        );
                        __builder4.AddContent(146, "%");
                        __builder4.CloseElement();
                        __builder4.CloseElement();
                            }

                        __builder4.CloseElement();
                        __builder4.CloseElement();
                        }

                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }
       
    /// <summary>
    /// Supplied by an ancestor cascading value. Every property below dereferences it, so rendering
    /// needs one to be present.
    /// </summary>
    [CascadingParameter]
    public App App { get; set; } = default!;


    /// <summary>
    /// These derived properties are recomputed on each access and cache nothing, so each render
    /// reads the App afresh.
    /// </summary>
    public int AffiliateId => this.App.CurrentAffiliateId;

    public Affiliate Affiliate => this.App.GetCurrentAffiliate();

    public AffiliateSummary Summary => this.App.GetCurrentAffiliateSummary();

    public bool IsAffiliateResolved => this.App.IsCurrentAffiliateResolved;

    /// <summary>
    /// VerifyType narrows the App's general locator to the dashboard locator; this view relies on
    /// the current locator being of that type.
    /// </summary>
    public AffiliateDashboardLocator Locator => this.App.Locator.VerifyType<AffiliateDashboardLocator>();

    /// <summary>
    /// Checks run in order and return on the first match: PayPal and CoinPayments are compared
    /// directly, and Skrill is matched through GraphHelper.IsSkrill. For example, PayPal with
    /// account X1 returns "PayPal: X1", and CoinPayments with the same account returns "Crypto:
    /// X1".
    /// </summary>
    public string GetPaymentSystemAccount()
    {
        if (this.Affiliate.PayoutPaymentSystem == PaymentSystem.PayPal)
        {
            return "PayPal: " + this.Affiliate.PayoutAccount;
        }

        if (GraphHelper.IsSkrill(this.Affiliate.PayoutPaymentSystem))
        {
            return "Skrill: " + this.Affiliate.PayoutAccount;
        }

        if (this.Affiliate.PayoutPaymentSystem == PaymentSystem.CoinPayments)
        {
            return "Crypto: " + this.Affiliate.PayoutAccount;
        }

        // Any other payment system yields an empty string, so the Payouts row is left blank rather
        // than raising an error.
        return string.Empty;
    }

    }
}

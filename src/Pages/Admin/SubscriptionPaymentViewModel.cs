/*
 * Holds read-only row data for one subscription payment. FromPayment builds it by joining the
 * payment with its subscription order and, when the order has one, its promo code text. Every
 * lookup goes through App.
 */
using calsalia.com.client.Components;

namespace calsalia.com.client.Pages.Admin;

public class SubscriptionPaymentViewModel
{
	public int Id { get; }

	public int OrderId { get; }
	
	public DateTime Date { get; }

	public CurrencyAmount Amount { get; }

	public SubscriptionLimit Limit { get; }

	public string PromoCode { get; }

	[Name("Refunded")]
	public bool IsRefunded { get; }


	public SubscriptionPaymentViewModel(
		int id,
		int orderId,
		DateTime date,
		CurrencyAmount amount,
		SubscriptionLimit limit,
		string promoCode,
		bool isRefunded)
	{
		Id = id;
		OrderId = orderId;
		Date = date;
		Amount = amount;
		Limit = limit;
		PromoCode = promoCode;
		IsRefunded = isRefunded;
	}

	/// <summary>
	/// Amount is the order's total in the order's currency, not a separate payment figure. A
	/// PromoCodeId of 0 means the order has no code, so PromoCode becomes null and no lookup
	/// happens.
	/// </summary>
	public static SubscriptionPaymentViewModel FromPayment(SubscriptionPayment payment, App app)
	{
		var order = app.GetSubscriptionOrder(payment.SubscriptionOrderId);
		return new SubscriptionPaymentViewModel(
			payment.Id,
			payment.SubscriptionOrderId,
			payment.Date,
			new CurrencyAmount(order.Currency, order.TotalPrice),
			order.Limit,
			order.PromoCodeId != 0 ? app.GetPromoCode(order.PromoCodeId).PromoCodeString : null,
			payment.IsRefunded);
	}

}

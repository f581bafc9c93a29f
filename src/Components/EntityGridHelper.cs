/*
 * Builds data-grid columns from a type's public properties by reflection, choosing an amount, bool
 * or plain column from each property's type, and reads a record's value for a given column. Each
 * column keeps the property name as its path, which GetColumnValue later uses to read the value
 * back; edit-action columns get the whole record instead.
 */
namespace calsalia.com.client.Components;

public static class EntityGridHelper
{
	/// <summary>
	/// Yields lazily, one column per property GetProperties returns, so reflection runs only when
	/// enumerated.
	/// </summary>
	public static IEnumerable<IDataGridColumn> GetEntityGridColumns(this Type type)
	{
		foreach (var property in type.GetProperties())
		{
			// Without a name from the attribute lookup, the header falls back to words built from
			// the property name.
			if (!Reflection.TryGetPropertyNameByAttribute(property, out var name))
				name = Strings.PascalCaseToWords(property.Name);

			// Decimal and CurrencyAmount properties both become amount columns; the header is the
			// display name, the path the real property name.
			if (property.PropertyType == typeof(decimal) || property.PropertyType == typeof(CurrencyAmount))
				yield return new DataGridAmountColumn(name, property.Name);
			else if (property.PropertyType == typeof(bool))
				yield return new DataGridBoolColumn(name, property.Name);
			else
				yield return new DataGridColumn(name, property.Name);
		}
	}

	/// <summary>
	/// For decimal amount columns the record's "Currency" property is paired with the amount; a
	/// CurrencyAmount-typed column already carries its currency and is shown as it is.
	/// </summary>
	public static object GetColumnValue(this object @object, IDataGridColumn column) =>
		column is EditActionColumn ? @object :
		column is DataGridAmountColumn ? Reflection.GetPropertyValue(@object, column.Path) is not CurrencyAmount && Reflection.TryGetProperty(@object.GetType(), "Currency", out var currencyProperty)
			? new CurrencyAmount(Verification.VerifyType<Currency>(currencyProperty.GetValue(@object)),
				Verification.VerifyType<decimal>(Reflection.GetPropertyValue(@object, column.Path))) :
			Reflection.GetPropertyValue(@object, column.Path) :
		Reflection.GetPropertyValue(@object, column.Path);
}

/// <summary>
/// Immutable pair of a currency and an amount, built by GetColumnValue for decimal amount columns.
/// </summary>
public class CurrencyAmount
{
	public Currency Currency { get; }

	public decimal Amount { get; }

	public CurrencyAmount(Currency currency, decimal amount)
	{
		Currency = currency;
		Amount = amount;
	}
}

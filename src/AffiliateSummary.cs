/// <summary>
/// Holds four read-only figures, two decimal commission amounts and two integer counts, assigned
/// once in the constructor and never changed afterwards; nothing here validates or derives them.
/// </summary>
public class AffiliateSummary
{
    public decimal UnpaidComission { get; }
    public decimal LifetimeComission { get; }
    public int AffiliatedUserCount { get; }
    public int UniqueEntryCount { get; }

    public AffiliateSummary(
        decimal unpaidComission, 
        decimal lifetimeComission, 
        int affiliatedUserCount, 
        int uniqueEntryCount)
    {
        UnpaidComission = unpaidComission;
        LifetimeComission = lifetimeComission;
        AffiliatedUserCount = affiliatedUserCount;
        UniqueEntryCount = uniqueEntryCount;
    }
}

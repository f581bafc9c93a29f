/*
 * Holds a subscription's id, limit, expiry time and serial key, and derives its expiry state from
 * the current UTC clock on each read.
 */
using calsalia.com.client;

public class Subscription : IHasId
{
    public int Id { get; }

    public SubscriptionLimit Limit { get; }
    
    /// <summary>
    /// Sub expiration date according to standard subscription(1 month).
    /// </summary>
    public DateTime DateExpired { get; }

    public Subscription(int id, SubscriptionLimit limit, DateTime dateExpired, string serialKey)
    {
        Id = id;
        Limit = limit;
        DateExpired = dateExpired;
        SerialKey = serialKey;
    }
    
    public bool IsExpired => DateExpired < DateTime.UtcNow;
    
    /// <summary>
    /// Clamped at 0: a subscription that ended two days ago reports 0 here, while TimeLeft reports
    /// minus two days.
    /// </summary>
    public double DaysLeft => IsExpired ? 0 : TimeLeft.TotalDays;
    public TimeSpan TimeLeft => DateExpired - DateTime.UtcNow;
    public string SerialKey { get; }
}

/*
 * Defines the internal balance in two shapes: a read-only response carrying a resolvable page of
 * transactions, and a settable flat record. It also defines the settable transaction entry that
 * those pages contain. All three types expose Id for IHasId and fill every property from
 * constructor arguments without checks.
 */
using System;
using GraphQL.Client;

namespace calsalia.com.client

{
    public class CalsaLiaBalanceResponse : IHasId
    {
        public int Id { get; }
        public decimal Amount { get;  }
        public int UserId { get;  }
        public decimal MaxCredit { get;  }
        public Resolvable<CollectionSpan<CalsaLiaBalanceTransaction>> Transactions { get; }

        /// <summary>
        /// amount and maxCredit are both decimal and id and userId are both int, so a swap within
        /// either pair still compiles; keep this order and keep CalsaLiaBalance's constructor in
        /// step with it.
        /// </summary>
        public CalsaLiaBalanceResponse(int id, decimal amount, int userId, decimal maxCredit, Resolvable<CollectionSpan<CalsaLiaBalanceTransaction>> transactions)
        {
            this.Id = id;
            this.Amount = amount;
            this.UserId = userId;
            this.MaxCredit = maxCredit;
            this.Transactions = transactions;

        }
    }

/// <summary>
/// Has the same fields as CalsaLiaBalanceResponse, without transactions. Every property here is
/// settable.
/// </summary>
public class CalsaLiaBalance : IHasId
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }
        public int UserId { get; set; }
        public decimal MaxCredit { get; set; }


        public CalsaLiaBalance(int id, decimal amount, int userId, decimal maxCredit)
        {
            this.Id = id;
            this.Amount = amount;
            this.UserId = userId;
            this.MaxCredit = maxCredit;
        }
    }

    /// <summary>
    /// Links one balance change to a user and a subscription order by id; Type classifies the
    /// change and Details holds free text.
    /// </summary>
    public class CalsaLiaBalanceTransaction : IHasId
    {
        public int Id { get; set; }
        public CalsaLiaBalanceTransactionTypes Type { get; set; }
        public decimal Amount { get; set; }
        public DateTime Date { get; set; }
        public int UserId { get; set; }
        public int SubscriptionOrderId { get; set; }
        public string Details { get; set; }

        

        public CalsaLiaBalanceTransaction(int id,
                                        CalsaLiaBalanceTransactionTypes type,
                                        decimal amount,
                                        DateTime date,
                                        int userId,
                                        int subscriptionOrderId,
                                        string details)
        {
            this.Id = id;
            this.Type = type;
            this.Amount = amount;
            this.Date = date;
            this.UserId = userId;
            this.SubscriptionOrderId = subscriptionOrderId;
            this.Details = details;
           
        }
    }
}

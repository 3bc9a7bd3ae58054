/*
 * Holds the SQL text behind the summary blocks, each query returning a single row with a total
 * count and a total amount of qualifying line items. Every query unions two single-row subselects
 * with UNION ALL and sums them in the outer select. In four of the five queries, the two branches
 * split on open_balance_amt: lines with an open balance contribute that balance, and lines without
 * one contribute their full amount_amt. The paid query instead unions two different table pairs
 * over a rolling date window.
 */
namespace QBExpenseTracker.DataAccess
{
    class SqlQueries
    {
        /// <summary>
        /// Reads the purchase order tables. It counts source line items that are unpaid, active,
        /// not yet received and not memorized. Worked example: three lines with open balances of 50
        /// each (150) plus two lines with no open balance and amounts of 20 each (40) give a count
        /// of 5 and an amount of 190. When neither branch matches, the count sums to 0 and the
        /// amount comes back NULL, because SUM over no rows is NULL.
        /// </summary>
        public const string SalesOrderDataQuery = @"Select sum(count), sum(amount) FROM
    (  
    SELECT COUNT(*) AS COUNT,
               sum(open_balance_amt) AS amount
   FROM abmc_purchase_order_lineitem,
        abmc_purchase_order_header
   WHERE (abmc_purchase_order_lineitem.is_paid_bool = 0)
     AND (abmc_purchase_order_lineitem.open_balance_amt IS NOT NULL)
     AND (abmc_purchase_order_lineitem.is_source_bool = 1)
     AND (abmc_purchase_order_header.transaction_id = abmc_purchase_order_lineitem.transaction_id)
     AND (abmc_purchase_order_lineitem.is_memorized_transaction_bool = '0')
     AND (abmc_purchase_order_lineitem.is_inactive_bool = 0)
     AND (abmc_purchase_order_lineitem.is_received_bool = 0)
   
   UNION ALL 

   SELECT COUNT(*) AS COUNT,
                         sum(amount_amt) AS amount
   FROM abmc_purchase_order_lineitem,
        abmc_purchase_order_header
   WHERE (abmc_purchase_order_lineitem.open_balance_amt IS NULL)
     AND (abmc_purchase_order_lineitem.is_paid_bool = 0)
     AND (abmc_purchase_order_lineitem.is_source_bool = 1)
     AND (abmc_purchase_order_header.transaction_id = abmc_purchase_order_lineitem.transaction_id)
     AND (abmc_purchase_order_lineitem.is_memorized_transaction_bool = '0')
     AND (abmc_purchase_order_lineitem.is_inactive_bool = 0) 
     AND (abmc_purchase_order_lineitem.is_received_bool = 0)
    )  SalesOrderTable";

        /// <summary>
        /// Uses the same open-balance split and the same unpaid, source, active and non-memorized
        /// filters as the query above, but has no received-status condition.
        /// </summary>
        public static string EstimateDataQuery = @"SELECT sum(count), sum(amount)  FROM 
    (     
    SELECT count(*) as count,sum(open_balance_amt) as amount
    FROM abmc_estimate_lineitem, abmc_estimate_header
    WHERE (abmc_estimate_lineitem.is_paid_bool = 0) AND (abmc_estimate_lineitem.open_balance_amt is not null) AND (abmc_estimate_lineitem.is_source_bool  = 1)  AND (abmc_estimate_header.transaction_id = abmc_estimate_lineitem.transaction_id) AND (abmc_estimate_lineitem.is_memorized_transaction_bool = '0') AND (abmc_estimate_lineitem.is_inactive_bool = 0)
    UNION ALL
    SELECT count(*) as count, sum(amount_amt) as amount
    FROM abmc_estimate_lineitem, abmc_estimate_header
    WHERE (abmc_estimate_lineitem.open_balance_amt is null) AND (abmc_estimate_lineitem.is_paid_bool = 0) AND (abmc_estimate_lineitem.is_source_bool  = 1)  AND (abmc_estimate_header.transaction_id = abmc_estimate_lineitem.transaction_id) AND (abmc_estimate_lineitem.is_memorized_transaction_bool = '0') AND (abmc_estimate_lineitem.is_inactive_bool = 0)
   
    ) AS EstimateData";

        /// <summary>
        /// Neither branch joins the inventory line table, so each line item is counted at most once.
        /// The first branch requires a non-null open balance, so its COUNT equals the row count; the
        /// second counts line items with no open balance by their full amount.
        /// </summary>
        public static string InvoiceDataQuery = @"SELECT sum(count), sum(amount) FROM
    (     
    SELECT
  -- abmc_bill_inventory_lineitem.amount_amt,
  COUNT(abmc_bill_lineitem.open_balance_amt) as count,
  SUM(abmc_bill_lineitem.open_balance_amt) as amount
FROM
  abmc_bill_lineitem,
  abmc_bill_header   
WHERE
  abmc_bill_lineitem.open_balance_amt IS NOT NULL
  AND
  (
    (
      (
        (
          abmc_bill_lineitem.lineitem_name_type  = '101'
        ) 
        AND (
          abmc_bill_lineitem.is_no_post_bool  = 0
        )
      ) 
      AND (
        abmc_bill_lineitem.is_source_bool  = 1
      )
    ) 
    AND (
      abmc_bill_lineitem.is_paid_bool  = 0
    )
  )  
  AND (
    abmc_bill_header.transaction_id = abmc_bill_lineitem.transaction_id
  ) 
  AND (
    abmc_bill_lineitem.is_memorized_transaction_bool = '0'
  ) 
  AND (
    abmc_bill_lineitem.transaction_view_type = 9 
    OR abmc_bill_lineitem.transaction_view_type = 12
  )       

UNION ALL  

SELECT
  -- abmc_bill_lineitem.open_balance_amt,
  COUNT(abmc_bill_lineitem.amount_amt) as count,
  SUM(abmc_bill_lineitem.amount_amt) as amount
FROM
  abmc_bill_lineitem,
  abmc_bill_header   
WHERE
  abmc_bill_lineitem.open_balance_amt IS NULL
  AND
  (
    (
      (
        (
          abmc_bill_lineitem.lineitem_name_type  = '101'
        ) 
        AND (
          abmc_bill_lineitem.is_no_post_bool  = 0
        )
      ) 
      AND (
        abmc_bill_lineitem.is_source_bool  = 1
      )
    ) 
    AND (
      abmc_bill_lineitem.is_paid_bool  = 0
    )
  )  
  AND (
    abmc_bill_header.transaction_id = abmc_bill_lineitem.transaction_id
  ) 
  AND (
    abmc_bill_lineitem.is_memorized_transaction_bool = '0'
  ) 
  AND (
    abmc_bill_lineitem.transaction_view_type = 9 
    OR abmc_bill_lineitem.transaction_view_type = 12
  )
) as InvoiceData";

        /// <summary>
        /// Uses the same filters as InvoiceDataQuery, plus due_date before CURRENT DATE in both
        /// branches, so its totals are a subset of that query's. A line due today does not count as
        /// overdue. In the second branch, COUNT(amount_amt) skips any line whose amount_amt is
        /// NULL.
        /// </summary>
        public static string InvoiceOverDueDataQuery = @"SELECT sum(count), sum(amount) FROM
    (     
    SELECT
  -- abmc_bill_inventory_lineitem.amount_amt,
  COUNT(abmc_bill_lineitem.open_balance_amt) as count,
  SUM(abmc_bill_lineitem.open_balance_amt) as amount
FROM
  abmc_bill_lineitem,
  abmc_bill_header   
WHERE
  abmc_bill_lineitem.open_balance_amt IS NOT NULL
  AND
  abmc_bill_lineitem.due_date < CURRENT DATE 
  AND
  (
    (
      (
        (
          abmc_bill_lineitem.lineitem_name_type  = '101'
        ) 
        AND (
          abmc_bill_lineitem.is_no_post_bool  = 0
        )
      ) 
      AND (
        abmc_bill_lineitem.is_source_bool  = 1
      )
    ) 
    AND (
      abmc_bill_lineitem.is_paid_bool  = 0
    )
  )  
  AND (
    abmc_bill_header.transaction_id = abmc_bill_lineitem.transaction_id
  ) 
  AND (
    abmc_bill_lineitem.is_memorized_transaction_bool = '0'
  ) 
  AND (
    abmc_bill_lineitem.transaction_view_type = 9 
    OR abmc_bill_lineitem.transaction_view_type = 12
  )       

UNION ALL  

SELECT
  -- abmc_bill_lineitem.open_balance_amt,
  COUNT(abmc_bill_lineitem.amount_amt) as count,
  SUM(abmc_bill_lineitem.amount_amt) as amount
FROM
  abmc_bill_lineitem,
  abmc_bill_header   
WHERE
  abmc_bill_lineitem.open_balance_amt IS NULL
  AND
  abmc_bill_lineitem.due_date < CURRENT DATE 
  AND
  (
    (
      (
        (
          abmc_bill_lineitem.lineitem_name_type  = '101'
        ) 
        AND (
          abmc_bill_lineitem.is_no_post_bool  = 0
        )
      ) 
      AND (
        abmc_bill_lineitem.is_source_bool  = 1
      )
    ) 
    AND (
      abmc_bill_lineitem.is_paid_bool  = 0
    )
  )  
  AND (
    abmc_bill_header.transaction_id = abmc_bill_lineitem.transaction_id
  ) 
  AND (
    abmc_bill_lineitem.is_memorized_transaction_bool = '0'
  ) 
  AND (
    abmc_bill_lineitem.transaction_view_type = 9 
    OR abmc_bill_lineitem.transaction_view_type = 12
  )
) as InvoiceOverDueData";

        /// <summary>
        /// Unions a credit-card line table and a check line table rather than splitting on open
        /// balance. Only the credit-card branch filters on transaction_view_type, and neither
        /// branch checks is_paid_bool. Both keep lines dated from 29 days before today through
        /// today. For example, a run on the 30th of a month covers the 1st through the 30th.
        /// </summary>
        public static string PaidDataQuery = @"SELECT sum(count), sum(amount) FROM
    (
    SELECT
  COUNT(abmc_bill_ccard_lineitem.amount_amt) as count,
  SUM(abmc_bill_ccard_lineitem.amount_amt) as amount
FROM
  abmc_bill_ccard_lineitem,
  abmc_bill_ccard_header   
WHERE
  (
    (
      (
        abmc_bill_ccard_lineitem.lineitem_name_type  = '101'
      ) 
      AND (
        abmc_bill_ccard_lineitem.is_no_post_bool  = 0
      )
    ) 
    AND (
      abmc_bill_ccard_lineitem.is_source_bool  = 1
    )
  )  
  AND (
    abmc_bill_ccard_header.transaction_id = abmc_bill_ccard_lineitem.transaction_id
  ) 
  AND (
    abmc_bill_ccard_lineitem.is_memorized_transaction_bool = '0'
  ) 
  AND (
    abmc_bill_ccard_lineitem.transaction_view_type = 15
  )       
  AND ((abmc_bill_ccard_lineitem.transaction_date  >= Today()-29) AND (abmc_bill_ccard_lineitem.transaction_date  <= Today()))
UNION ALL  

SELECT
  COUNT(abmc_bill_check_lineitem.amount_amt) as count,
  SUM(abmc_bill_check_lineitem.amount_amt) as amount
FROM
  abmc_bill_check_lineitem,
  abmc_bill_check_header   
WHERE
  (
    (
      (
        abmc_bill_check_lineitem.lineitem_name_type  = '101'
      ) 
      AND (
        abmc_bill_check_lineitem.is_no_post_bool  = 0
      )
    ) 
    AND (
      abmc_bill_check_lineitem.is_source_bool  = 1
    )
  )  
  AND (
    abmc_bill_check_header.transaction_id = abmc_bill_check_lineitem.transaction_id
  ) 
  AND (
    abmc_bill_check_lineitem.is_memorized_transaction_bool = '0'
  )
  AND ((abmc_bill_check_lineitem.transaction_date  >= Today()-29) AND (abmc_bill_check_lineitem.transaction_date  <= Today()))
) AS PaidData";
    }
}

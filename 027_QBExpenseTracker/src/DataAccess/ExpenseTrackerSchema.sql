-- The company file's tables and columns that the tracker's block totals read (SqlQueries, ExpenseTrackerDBInterface),
-- in their plainest form for the SQL Anywhere replacement over SQLite. Amounts are DECIMAL, flags 0/1, dates
-- yyyy-MM-dd text; a line item belongs to its header through transaction_id.
CREATE TABLE abmc_estimate_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_estimate_lineitem (transaction_id INTEGER, amount_amt DECIMAL, open_balance_amt DECIMAL,
    is_paid_bool INTEGER, is_source_bool INTEGER, is_memorized_transaction_bool INTEGER, is_inactive_bool INTEGER);

CREATE TABLE abmc_purchase_order_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_purchase_order_lineitem (transaction_id INTEGER, amount_amt DECIMAL, open_balance_amt DECIMAL,
    is_paid_bool INTEGER, is_source_bool INTEGER, is_memorized_transaction_bool INTEGER, is_inactive_bool INTEGER,
    is_received_bool INTEGER);

CREATE TABLE abmc_bill_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_bill_lineitem (transaction_id INTEGER, target_id INTEGER, amount_amt DECIMAL, open_balance_amt DECIMAL,
    due_date DATE, lineitem_name_type TEXT, transaction_view_type INTEGER, is_no_post_bool INTEGER, is_source_bool INTEGER,
    is_paid_bool INTEGER, is_memorized_transaction_bool INTEGER);
CREATE TABLE abmc_bill_inventory_lineitem (target_id INTEGER, amount_amt DECIMAL);

CREATE TABLE abmc_bill_ccard_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_bill_ccard_lineitem (transaction_id INTEGER, amount_amt DECIMAL, transaction_date DATE,
    lineitem_name_type TEXT, transaction_view_type INTEGER, is_no_post_bool INTEGER, is_source_bool INTEGER,
    is_memorized_transaction_bool INTEGER);

CREATE TABLE abmc_bill_check_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_bill_check_lineitem (transaction_id INTEGER, amount_amt DECIMAL, transaction_date DATE,
    lineitem_name_type TEXT, is_no_post_bool INTEGER, is_source_bool INTEGER, is_memorized_transaction_bool INTEGER);

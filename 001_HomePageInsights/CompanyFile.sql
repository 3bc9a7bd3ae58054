-- The company file's tables that the insights widgets (001) read, in their plainest form, and the widgets' stored
-- procedures. The company file is a SQLite file here (stubs/SQLAnywhere): a procedure is kept, as SQL Anywhere keeps
-- it, in the catalog table SYSPROCEDURE, its body as SQLite SQL whose ? placeholders take the call's parameters in order.
-- Make a company file with: sqlite3 company.db < CompanyFile.sql

-- Accounts of the chart of accounts; account_type Income, CostOfGoodsSold, Expense, ...
CREATE TABLE account (id INTEGER PRIMARY KEY, name VARCHAR(100) NOT NULL, account_type VARCHAR(30) NOT NULL);
CREATE TABLE customer (id INTEGER PRIMARY KEY, name VARCHAR(100) NOT NULL);
-- The ledger: each transaction's amount per account (debits positive, credits negative), with its customer if any.
CREATE TABLE txn_line (id INTEGER PRIMARY KEY, txn_date DATE NOT NULL, account_id INTEGER NOT NULL REFERENCES account (id),
    customer_id INTEGER REFERENCES customer (id), amount DECIMAL(15, 2) NOT NULL);
-- Invoices and what remains to be paid of them; paid_date is the day the balance reached 0.
CREATE TABLE invoice (id INTEGER PRIMARY KEY, customer_id INTEGER NOT NULL REFERENCES customer (id), txn_date DATE NOT NULL,
    due_date DATE NOT NULL, amount DECIMAL(15, 2) NOT NULL, balance DECIMAL(15, 2) NOT NULL, paid_date DATE);
CREATE TABLE SYSPROCEDURE (proc_name VARCHAR(128) PRIMARY KEY, proc_defn TEXT NOT NULL);

-- (this start, this end, last start, last end): income of each period (credits negative), its transaction count and
-- the company's count of income transactions.
INSERT INTO SYSPROCEDURE VALUES ('insights_business_growth',
'SELECT this.total, last.total, this.lines, last.lines,
        (SELECT COUNT(*) FROM txn_line JOIN account ON account.id = txn_line.account_id WHERE account.account_type = ''Income'')
   FROM (SELECT COALESCE(SUM(amount), 0) AS total, COUNT(*) AS lines FROM txn_line JOIN account ON account.id = txn_line.account_id
          WHERE account.account_type = ''Income'' AND txn_date BETWEEN ? AND ?) AS this,
        (SELECT COALESCE(SUM(amount), 0) AS total, COUNT(*) AS lines FROM txn_line JOIN account ON account.id = txn_line.account_id
          WHERE account.account_type = ''Income'' AND txn_date BETWEEN ? AND ?) AS last');

-- (start, end): spending per expense account, largest first (TOTAL is a real in every row, so no sum loses its cents).
INSERT INTO SYSPROCEDURE VALUES ('insights_expense_tracker',
'SELECT account.name, TOTAL(txn_line.amount) AS spent FROM txn_line JOIN account ON account.id = txn_line.account_id
  WHERE account.account_type IN (''Expense'', ''CostOfGoodsSold'') AND txn_date BETWEEN ? AND ?
  GROUP BY account.id, account.name ORDER BY spent DESC');

-- (today): count and balance of the unpaid invoices not yet due, and of those overdue.
INSERT INTO SYSPROCEDURE VALUES ('insights_open_invoices',
'SELECT COUNT(*), COALESCE(SUM(balance), 0) FROM invoice WHERE balance <> 0 AND due_date >= ?');
INSERT INTO SYSPROCEDURE VALUES ('insights_overdue_invoices',
'SELECT COUNT(*), COALESCE(SUM(balance), 0) FROM invoice WHERE balance <> 0 AND due_date < ?');

-- (start, end): count and amount of the invoices paid in full between the dates.
INSERT INTO SYSPROCEDURE VALUES ('insights_paid_invoices',
'SELECT COUNT(*), COALESCE(SUM(amount), 0) FROM invoice WHERE balance = 0 AND paid_date BETWEEN ? AND ?');

-- (start, end): the five customers with the most sales (income, as a positive amount), most first.
INSERT INTO SYSPROCEDURE VALUES ('insights_top_customers_by_sales',
'SELECT customer.id, customer.name, -TOTAL(txn_line.amount) AS sales FROM txn_line
   JOIN account ON account.id = txn_line.account_id JOIN customer ON customer.id = txn_line.customer_id
  WHERE account.account_type = ''Income'' AND txn_date BETWEEN ? AND ?
  GROUP BY customer.id, customer.name ORDER BY sales DESC LIMIT 5');

-- A small company file for the facts engine (after 009_IntuitFenriVexFactsEngineHelpers/Schema/abmc_cf_facts.sql).
CREATE TABLE customer (customer_id INT PRIMARY KEY, name VARCHAR(64), is_active SMALLINT);
CREATE TABLE invoice (invoice_id INT PRIMARY KEY, customer_id INT, amount DECIMAL(12,2), is_paid SMALLINT);
CREATE TABLE company_user (user_name VARCHAR(64) PRIMARY KEY);
INSERT INTO customer VALUES (1, 'Acme', 1), (2, 'Globex', 1), (3, 'Initech', 0);
INSERT INTO invoice VALUES (10, 1, 120.50, 0), (11, 2, 80.00, 1), (12, 1, 40.25, 0);
INSERT INTO company_user VALUES ('Admin'), ('Accountant');

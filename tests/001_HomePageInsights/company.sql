-- A small company for the insights widgets (001): load after 001_HomePageInsights/CompanyFile.sql. Today is 2024-05-15.
INSERT INTO account VALUES (1, 'Sales', 'Income'), (2, 'Consulting', 'Income'), (3, 'Rent', 'Expense'),
    (4, 'Supplies', 'Expense'), (5, 'Cost of Goods Sold', 'CostOfGoodsSold'), (6, 'Checking', 'Bank');
INSERT INTO customer VALUES (1, 'Harbor Lights Bakery'), (2, 'Juniper Design'), (3, 'Oak Street Cafe'), (4, 'Riverside Gym');
INSERT INTO txn_line (txn_date, account_id, customer_id, amount) VALUES
    ('2023-03-10', 1, 1, -4000), ('2023-06-20', 2, 2, -6000), ('2023-11-05', 1, 3, -2000),
    ('2024-01-15', 1, 1, -5000), ('2024-04-10', 2, 2, -3500), ('2024-04-22', 1, 3, -1500),
    ('2024-05-02', 1, 1, -2500), ('2024-05-09', 2, 4, -1200), ('2024-05-14', 1, 3, 200),
    ('2024-04-05', 3, NULL, 1800), ('2024-05-03', 3, NULL, 1800), ('2024-05-07', 4, NULL, 320.50),
    ('2024-05-10', 5, NULL, 950), ('2024-05-11', 5, NULL, 0.25), ('2024-05-12', 4, NULL, -20.50);
INSERT INTO invoice VALUES (1, 1, '2024-04-01', '2024-05-01', 5000, 0, '2024-04-28'), (2, 2, '2024-04-10', '2024-05-10', 3500, 1500, NULL),
    (3, 3, '2024-04-22', '2024-05-22', 1500, 1500, NULL), (4, 1, '2024-05-02', '2024-06-01', 2500, 2500, NULL),
    (5, 4, '2024-05-09', '2024-06-08', 1200, 0, '2024-05-12'), (6, 4, '2024-01-15', '2024-02-14', 900, 0, '2024-02-10');

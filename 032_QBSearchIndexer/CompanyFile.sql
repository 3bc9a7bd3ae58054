-- The company file's tables and view that the search indexer reads, in their plainest form (SQLite SQL, run through
-- stubs/SQLAnywhere when the Host creates a company file: `search-company`). The file has one user, who owns all of
-- them, so the owner that the indexer's SQL names (QBAdminGroup) is no part of the names here.

-- Locks the program holds on company-wide jobs; the search refresh holds ('QBSearch Refresh', 0) while it runs.
CREATE TABLE LOCKS (
    lock_key VARCHAR(128) NOT NULL,
    lock_recval INT NOT NULL,
    PRIMARY KEY (lock_key, lock_recval)
);

-- Company preferences by name (e.g. QBSEARCH.INDEXSECURITYKEY and QBSEARCH.INDEXSECURITYIV, the search index's key and IV).
CREATE TABLE cf_pref_attribute (
    preference_id INT NOT NULL PRIMARY KEY,
    preference_name VARCHAR(128) NOT NULL UNIQUE
);

CREATE TABLE cf_pref_attribute_value (
    preference_id INT NOT NULL PRIMARY KEY REFERENCES cf_pref_attribute (preference_id),
    preference_value VARCHAR(1024)
);

-- What can be searched: one row per piece of an entity (a name list entry, a transaction, an attached document ...);
-- entity_type numbers as in QBSearchIndexer.EntityTypes; names hold their fields '^'-separated.
CREATE TABLE search_entity (
    entity_type SMALLINT NOT NULL,
    entity_id INT NOT NULL,
    amount_amt DECIMAL(19, 2),
    transaction_date DATETIME NOT NULL,
    search_data VARCHAR(4000) NOT NULL
);

CREATE VIEW v_search_data AS
    SELECT entity_type, entity_id, amount_amt, transaction_date, search_data FROM search_entity;

-- The facts table of the company database: the facts the engine evaluated (fact_type empty) and the time of its last
-- evaluation (fact_key FactsEngineRunTime, fact_type EngineRun, UTC "yyyy-MM-dd HH:mm:ss"), shared by every user.
CREATE TABLE IF NOT EXISTS abmc_cf_facts (
    fact_key VARCHAR(255) NOT NULL PRIMARY KEY,
    fact_value LONG VARCHAR,
    fact_type VARCHAR(64) NOT NULL DEFAULT ''
);

-- The company database's tables that the payments module (022) reads and writes (SQLite, as the SQL Anywhere
-- replacement runs it): preference rows (the payments sign-in's token, the payments identity's values) and the task
-- queue.
CREATE TABLE IF NOT EXISTS abmc_pref_data (
    key_fld VARCHAR(255) NOT NULL PRIMARY KEY,
    data_fld LONG VARCHAR
);

CREATE TABLE IF NOT EXISTS tq_task_queue (
    task_id INTEGER PRIMARY KEY AUTOINCREMENT,
    task_type VARCHAR(64) NOT NULL,
    task_data LONG VARCHAR,
    linked_entity_type VARCHAR(64),
    task_owner_type VARCHAR(64) NOT NULL,
    task_owner_value VARCHAR(255) NOT NULL,
    retries_left INT NOT NULL,
    start_date VARCHAR(19) NOT NULL,
    expiry_date VARCHAR(19) NOT NULL
);

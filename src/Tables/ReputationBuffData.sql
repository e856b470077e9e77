CREATE TABLE "ReputationBuffData" (id INTEGER NOT NULL, buff_type TINYINT NOT NULL, buff_value_rate SMALLINT NOT NULL, reputation_type TINYINT NOT NULL, reputation_value SMALLINT NOT NULL, PRIMARY KEY (id));
INSERT INTO "ReputationBuffData" VALUES (72001, 1, 10, 1, 100);
INSERT INTO "ReputationBuffData" VALUES (72002, 1, 20, 1, 200);
INSERT INTO "ReputationBuffData" VALUES (72003, 1, 30, 1, 300);

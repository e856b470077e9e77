CREATE TABLE "RandomTableData" (id INTEGER NOT NULL, value INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "RandomTableData" VALUES (1, 37);
INSERT INTO "RandomTableData" VALUES (2, 82);
INSERT INTO "RandomTableData" VALUES (3, 5);
INSERT INTO "RandomTableData" VALUES (4, 61);
INSERT INTO "RandomTableData" VALUES (5, 90);
INSERT INTO "RandomTableData" VALUES (6, 14);
INSERT INTO "RandomTableData" VALUES (7, 48);
INSERT INTO "RandomTableData" VALUES (8, 73);

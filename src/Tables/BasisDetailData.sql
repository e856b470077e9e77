CREATE TABLE "BasisDetailData" (basis_data_id INTEGER NOT NULL, seq INTEGER NOT NULL, data TEXT NOT NULL, PRIMARY KEY (basis_data_id, seq));
INSERT INTO "BasisDetailData" VALUES (125, 1, '200');
INSERT INTO "BasisDetailData" VALUES (125, 2, '200');
INSERT INTO "BasisDetailData" VALUES (125, 3, '200');
INSERT INTO "BasisDetailData" VALUES (126, 1, '10');
INSERT INTO "BasisDetailData" VALUES (126, 2, '10');
INSERT INTO "BasisDetailData" VALUES (126, 3, '10');

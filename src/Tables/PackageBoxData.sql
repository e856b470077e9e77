CREATE TABLE "PackageBoxData" (id INTEGER NOT NULL, package_id INTEGER NOT NULL, package_type TINYINT NOT NULL, reward_type TINYINT NOT NULL, num INTEGER NOT NULL, reward_id INTEGER NOT NULL, reward_option TINYINT NOT NULL, PRIMARY KEY (id));
INSERT INTO "PackageBoxData" VALUES (1, 1, 1, 7, 100, 49002, 0);
INSERT INTO "PackageBoxData" VALUES (2, 1, 1, 5, 1, 50008, 0);

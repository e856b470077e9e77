CREATE TABLE "SystemLevelData" (id INTEGER NOT NULL, level_point INTEGER NOT NULL, reward_ruby INTEGER NOT NULL, reward_segel INTEGER NOT NULL, reward_contents TINYINT NOT NULL, reward_reputation INTEGER NOT NULL, reward_etc INTEGER NOT NULL, reward_etc_value INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "SystemLevelData" VALUES (1, 0, 10, 1000, 0, 0, 0, 0);
INSERT INTO "SystemLevelData" VALUES (2, 200, 20, 2000, 0, 0, 0, 0);
INSERT INTO "SystemLevelData" VALUES (3, 600, 30, 3000, 0, 0, 0, 0);
INSERT INTO "SystemLevelData" VALUES (4, 1200, 40, 4000, 0, 0, 0, 0);
INSERT INTO "SystemLevelData" VALUES (5, 2000, 50, 5000, 0, 0, 0, 0);

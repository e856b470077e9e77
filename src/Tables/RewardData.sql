CREATE TABLE "RewardData" (id INTEGER NOT NULL, reward_category SMALLINT NOT NULL, condition1 INTEGER NOT NULL, condition2 INTEGER NOT NULL, reward_type TINYINT NOT NULL, reward_id INTEGER NOT NULL, reward_option TINYINT NOT NULL, num INTEGER NOT NULL, reward_type1 TINYINT NOT NULL, reward_id1 INTEGER NOT NULL, reward_option1 TINYINT NOT NULL, num1 INTEGER NOT NULL, rate1 INTEGER NOT NULL, reward_type2 TINYINT NOT NULL, reward_id2 INTEGER NOT NULL, reward_option2 TINYINT NOT NULL, num2 INTEGER NOT NULL, rate2 INTEGER NOT NULL, reward_type3 TINYINT NOT NULL, reward_id3 INTEGER NOT NULL, reward_option3 TINYINT NOT NULL, num3 INTEGER NOT NULL, rate3 INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "RewardData" VALUES (90001, 21, 1101, 0, 6, 49001, 0, 100, 4, 60001, 0, 1, 300, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO "RewardData" VALUES (90002, 21, 1102, 0, 6, 49001, 0, 200, 4, 60002, 0, 1, 300, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO "RewardData" VALUES (90003, 21, 1103, 0, 6, 49001, 0, 300, 4, 60003, 0, 1, 300, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO "RewardData" VALUES (90004, 0, 57000, 1, 6, 49001, 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO "RewardData" VALUES (90005, 0, 57000, 2, 7, 49002, 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO "RewardData" VALUES (90011, 16, 1, 0, 7, 49002, 0, 50, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO "RewardData" VALUES (90012, 16, 2, 0, 7, 49002, 0, 50, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO "RewardData" VALUES (90013, 16, 3, 0, 7, 49002, 0, 50, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

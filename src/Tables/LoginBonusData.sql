CREATE TABLE "LoginBonusData" (id INTEGER NOT NULL, vip_level TINYINT NOT NULL, vip_reward_rate TINYINT NOT NULL, bonus_type INTEGER NOT NULL, round_no INTEGER NOT NULL, login_min SMALLINT NOT NULL, order_no INTEGER NOT NULL, reward_type1 TINYINT NOT NULL, reward_id1 INTEGER NOT NULL, reward_count1 INTEGER NOT NULL, reward_option1 TINYINT NOT NULL, reward_type2 TINYINT NOT NULL, reward_id2 INTEGER NOT NULL, reward_count2 INTEGER NOT NULL, reward_option2 TINYINT NOT NULL, PRIMARY KEY (id));
INSERT INTO "LoginBonusData" VALUES (1, 0, 0, 1, 1, 0, 1, 6, 49001, 100, 0, 0, 0, 0, 0);
INSERT INTO "LoginBonusData" VALUES (2, 0, 0, 1, 1, 0, 2, 6, 49001, 200, 0, 0, 0, 0, 0);
INSERT INTO "LoginBonusData" VALUES (3, 0, 0, 1, 1, 0, 3, 6, 49001, 300, 0, 0, 0, 0, 0);

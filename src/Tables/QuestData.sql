CREATE TABLE "QuestData" (id INTEGER NOT NULL, next_quest_id INTEGER NOT NULL, quest_type TINYINT NOT NULL, quest_clear_option INTEGER NOT NULL, quest_clear_count INTEGER NOT NULL, page TINYINT NOT NULL, get_place TEXT NOT NULL, reward_id INTEGER NOT NULL, reward_count INTEGER NOT NULL, reward_type TINYINT NOT NULL, reward_option TINYINT NOT NULL, PRIMARY KEY (id));
INSERT INTO "QuestData" VALUES (75001, 75002, 1, 1101, 1, 1, '1101', 49001, 300, 6, 0);
INSERT INTO "QuestData" VALUES (75002, 0, 4, 0, 1, 1, '1102', 50008, 1, 5, 0);

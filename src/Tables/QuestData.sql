CREATE TABLE "QuestData" (id INTEGER NOT NULL, next_quest_id INTEGER NOT NULL, quest_type TINYINT NOT NULL, quest_clear_option INTEGER NOT NULL, quest_clear_count INTEGER NOT NULL, page TINYINT NOT NULL, get_place TEXT NOT NULL, reward_id INTEGER NOT NULL, reward_count INTEGER NOT NULL, reward_type TINYINT NOT NULL, reward_option TINYINT NOT NULL, PRIMARY KEY (id));
INSERT INTO "QuestData" VALUES (75001, 75002, 1, 1, 1, 1, 'Stage_1-1-0', 49001, 300, 6, 0);
INSERT INTO "QuestData" VALUES (75002, 75003, 4, 0, 1, 1, 'Summon', 50008, 1, 5, 0);
INSERT INTO "QuestData" VALUES (75003, 75004, 18, 0, 1, 1, 'Stage_1-0', 49002, 50, 7, 0);
INSERT INTO "QuestData" VALUES (75004, 75005, 2, 0, 1, 1, 'Hero', 50002, 5, 5, 0);
INSERT INTO "QuestData" VALUES (75005, 75006, 8, 0, 1, 2, 'Fishing', 60001, 1, 4, 1);
INSERT INTO "QuestData" VALUES (75006, 75007, 27, 0, 1, 2, 'Openworld_Quest', 10061, 1, 1, 30);
INSERT INTO "QuestData" VALUES (75007, 75008, 14, 0, 1, 2, 'Hero', 49001, 1000, 6, 0);
INSERT INTO "QuestData" VALUES (75008, 0, 19, 3, 1, 2, 'Stage_1-3-0', 11001, 1, 3, 1);

CREATE TABLE "InitArrangeData" (id INTEGER NOT NULL, team_no TINYINT NOT NULL, slot_no TINYINT NOT NULL, init_hero_id INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "InitArrangeData" VALUES (1, 1, 1, 2);
INSERT INTO "InitArrangeData" VALUES (2, 1, 2, 3);
INSERT INTO "InitArrangeData" VALUES (3, 1, 3, 4);

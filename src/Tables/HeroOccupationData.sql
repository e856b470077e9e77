CREATE TABLE "HeroOccupationData" (id INTEGER NOT NULL, balance_type TINYINT NOT NULL, chapter_no TINYINT NOT NULL, hero_group_id INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "HeroOccupationData" VALUES (1, 1, 1, 10005);
INSERT INTO "HeroOccupationData" VALUES (2, 1, 1, 10061);

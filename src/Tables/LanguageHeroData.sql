CREATE TABLE "LanguageHeroData" (id INTEGER NOT NULL, text TEXT NOT NULL, text_en TEXT NOT NULL, text_cn TEXT NOT NULL, text_tw TEXT NOT NULL, text_th TEXT NOT NULL, text_id TEXT NOT NULL, text_jp TEXT NOT NULL, PRIMARY KEY (id));
INSERT INTO "LanguageHeroData" VALUES (20001, 'Defence', 'Defence', 'Defence', 'Defence', 'Defence', 'Defence', 'Defence');
INSERT INTO "LanguageHeroData" VALUES (20002, 'Support', 'Support', 'Support', 'Support', 'Support', 'Support', 'Support');
INSERT INTO "LanguageHeroData" VALUES (20003, 'Attack', 'Attack', 'Attack', 'Attack', 'Attack', 'Attack', 'Attack');
INSERT INTO "LanguageHeroData" VALUES (20004, 'Ranged', 'Ranged', 'Ranged', 'Ranged', 'Ranged', 'Ranged', 'Ranged');

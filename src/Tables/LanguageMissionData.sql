CREATE TABLE "LanguageMissionData" (id INTEGER NOT NULL, text TEXT NOT NULL, text_en TEXT NOT NULL, text_cn TEXT NOT NULL, text_tw TEXT NOT NULL, text_th TEXT NOT NULL, text_id TEXT NOT NULL, text_jp TEXT NOT NULL, PRIMARY KEY (id));
INSERT INTO "LanguageMissionData" VALUES (81001, '스테이지 1회 클리어', 'Clear a stage once', 'Clear a stage once', 'Clear a stage once', 'Clear a stage once', 'Clear a stage once', 'Clear a stage once');
INSERT INTO "LanguageMissionData" VALUES (81002, '영웅 소환', 'Summon a hero', 'Summon a hero', 'Summon a hero', 'Summon a hero', 'Summon a hero', 'Summon a hero');

CREATE TABLE "LanguageData" (id INTEGER NOT NULL, text TEXT NOT NULL, text_en TEXT NOT NULL, text_cn TEXT NOT NULL, text_tw TEXT NOT NULL, text_th TEXT NOT NULL, text_id TEXT NOT NULL, text_jp TEXT NOT NULL, PRIMARY KEY (id));
INSERT INTO "LanguageData" VALUES (85001, '로비', 'Lobby', 'Lobby', 'Lobby', 'Lobby', 'Lobby', 'Lobby');

CREATE TABLE "LanguageTooltipData" (id INTEGER NOT NULL, text TEXT NOT NULL, text_en TEXT NOT NULL, text_cn TEXT NOT NULL, text_tw TEXT NOT NULL, text_th TEXT NOT NULL, text_id TEXT NOT NULL, text_jp TEXT NOT NULL, list_index TINYINT NOT NULL, group_no INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "LanguageTooltipData" VALUES (84001, '팁 1', 'Tip 1', 'Tip 1', 'Tip 1', 'Tip 1', 'Tip 1', 'Tip 1', 2, 1);
INSERT INTO "LanguageTooltipData" VALUES (84002, '팁 2', 'Tip 2', 'Tip 2', 'Tip 2', 'Tip 2', 'Tip 2', 'Tip 2', 0, 1);

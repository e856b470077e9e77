CREATE TABLE "LanguageMSGData" (id INTEGER NOT NULL, text TEXT NOT NULL, text_en TEXT NOT NULL, text_cn TEXT NOT NULL, text_tw TEXT NOT NULL, text_th TEXT NOT NULL, text_id TEXT NOT NULL, text_jp TEXT NOT NULL, PRIMARY KEY (id));
INSERT INTO "LanguageMSGData" VALUES (80001, '확인', 'OK', 'OK', 'OK', 'OK', 'OK', 'OK');
INSERT INTO "LanguageMSGData" VALUES (80002, '취소', 'Cancel', 'Cancel', 'Cancel', 'Cancel', 'Cancel', 'Cancel');

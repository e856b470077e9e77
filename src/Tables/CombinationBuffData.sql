CREATE TABLE "CombinationBuffData" (id INTEGER NOT NULL, combination_type TINYINT NOT NULL, open_level INTEGER NOT NULL, need_obj_01_id INTEGER NOT NULL, need_obj_02_id INTEGER NOT NULL, need_obj_03_id INTEGER NOT NULL, need_obj_04_id INTEGER NOT NULL, need_obj_05_id INTEGER NOT NULL, buff_type TINYINT NOT NULL, buff_value INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "CombinationBuffData" VALUES (1, 2, 1, 60001, 60002, 0, 0, 0, 1, 30);
INSERT INTO "CombinationBuffData" VALUES (2, 1, 1, 10005, 10061, 0, 0, 0, 8, 100);

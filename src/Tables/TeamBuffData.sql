CREATE TABLE "TeamBuffData" (id INTEGER NOT NULL, team_buff_type TINYINT NOT NULL, need_obj_id_1 TINYINT NOT NULL, need_obj_id_2 TINYINT NOT NULL, need_obj_id_3 TINYINT NOT NULL, need_obj_id_4 TINYINT NOT NULL, buff_type TINYINT NOT NULL, buff_value INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "TeamBuffData" VALUES (76001, 1, 2, 3, 0, 0, 1, 50);
INSERT INTO "TeamBuffData" VALUES (76002, 2, 2, 3, 4, 0, 8, 80);

CREATE TABLE "EquipmentData" (id INTEGER NOT NULL, dissolve_reward_01_type TINYINT NOT NULL, dissolve_reward_01_id INTEGER NOT NULL, dissolve_reward_02_type TINYINT NOT NULL, dissolve_reward_02_id INTEGER NOT NULL, get_place TEXT NOT NULL, guide_book_tab_no TINYINT NOT NULL, guide_book_no SMALLINT NOT NULL, parts TINYINT NOT NULL, grade TINYINT NOT NULL, piece_count TINYINT NOT NULL, basic_option TINYINT NOT NULL, basic_bonus_value INTEGER NOT NULL, set_option_id INTEGER NOT NULL, fight_point SMALLINT NOT NULL, price INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "EquipmentData" VALUES (60001, 6, 49001, 5, 50005, '1101', 1, 1, 0, 1, 10, 3, 50, 1, 100, 100);
INSERT INTO "EquipmentData" VALUES (60002, 6, 49001, 5, 50005, '1101', 1, 2, 1, 1, 10, 6, 50, 1, 100, 100);
INSERT INTO "EquipmentData" VALUES (60003, 6, 49001, 5, 50005, '1101', 1, 3, 2, 1, 10, 1, 50, 1, 100, 100);
INSERT INTO "EquipmentData" VALUES (60004, 6, 49001, 5, 50005, '1101', 1, 4, 3, 1, 10, 7, 50, 1, 100, 100);

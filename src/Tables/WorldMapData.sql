CREATE TABLE "WorldMapData" (id INTEGER NOT NULL, balace_type TINYINT NOT NULL, world_scene TINYINT NOT NULL, get_star TINYINT NOT NULL, reward_type TINYINT NOT NULL, reward_id INTEGER NOT NULL, reward_count INTEGER NOT NULL, reward_option TINYINT NOT NULL, PRIMARY KEY (id));
INSERT INTO "WorldMapData" VALUES (1, 1, 1, 10, 7, 49002, 20, 0);
INSERT INTO "WorldMapData" VALUES (2, 1, 1, 20, 7, 49002, 40, 0);
INSERT INTO "WorldMapData" VALUES (3, 1, 1, 30, 7, 49002, 60, 0);

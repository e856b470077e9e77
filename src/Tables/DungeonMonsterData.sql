CREATE TABLE "DungeonMonsterData" (id INTEGER NOT NULL, dungeon_id INTEGER NOT NULL, monster_id INTEGER NOT NULL, zone SMALLINT NOT NULL, wave SMALLINT NOT NULL, pos SMALLINT NOT NULL, spwan_delay_time_sec INTEGER NOT NULL, spwan_cooltime_sec INTEGER NOT NULL, schedule_start_min INTEGER NOT NULL, schedule_duration_min INTEGER NOT NULL, schedule_cycle_min INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "DungeonMonsterData" VALUES (59001, 58001, 40001, 1, 1, 1, 0, 10, 0, 0, 0);
INSERT INTO "DungeonMonsterData" VALUES (59002, 58001, 40002, 1, 2, 1, 5, 30, 0, 0, 0);

CREATE TABLE "GuildBuffData" (id INTEGER NOT NULL, level TINYINT NOT NULL, buff_type TINYINT NOT NULL, buff_value INTEGER NOT NULL, need_guild_level TINYINT NOT NULL, need_guild_point INTEGER NOT NULL, next_guild_buff_id INTEGER NOT NULL, PRIMARY KEY (id));
INSERT INTO "GuildBuffData" VALUES (1, 1, 1, 50, 1, 100, 0);

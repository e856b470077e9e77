CREATE TABLE "FriendBuffData" (id INTEGER NOT NULL, friend_type TINYINT NOT NULL, hour INTEGER NOT NULL, bufff_type TINYINT NOT NULL, buff_value SMALLINT NOT NULL, reward_type TINYINT NOT NULL, reward_id INTEGER NOT NULL, reward_count INTEGER NOT NULL, reward_option TINYINT NOT NULL, blue_tooth_buff_value SMALLINT NOT NULL, PRIMARY KEY (id));
INSERT INTO "FriendBuffData" VALUES (11, 1, 24, 1, 10, 6, 49001, 100, 0, 5);
INSERT INTO "FriendBuffData" VALUES (12, 1, 48, 1, 20, 6, 49001, 200, 0, 5);
INSERT INTO "FriendBuffData" VALUES (21, 2, 24, 1, 10, 6, 49001, 100, 0, 5);
INSERT INTO "FriendBuffData" VALUES (22, 2, 48, 1, 20, 6, 49001, 200, 0, 5);
INSERT INTO "FriendBuffData" VALUES (31, 3, 24, 1, 10, 6, 49001, 100, 0, 5);
INSERT INTO "FriendBuffData" VALUES (32, 3, 48, 1, 20, 6, 49001, 200, 0, 5);
INSERT INTO "FriendBuffData" VALUES (41, 4, 24, 1, 10, 6, 49001, 100, 0, 5);
INSERT INTO "FriendBuffData" VALUES (42, 4, 48, 1, 20, 6, 49001, 200, 0, 5);

-- Schema of the game database: SimpleSQLManager creates the file from it on first use.
CREATE TABLE config (id INTEGER PRIMARY KEY AUTOINCREMENT, key TEXT NOT NULL, value TEXT);
CREATE TABLE achievements (id INTEGER PRIMARY KEY AUTOINCREMENT, trackid INTEGER, carid INTEGER, type TEXT, value INTEGER, achievementid TEXT, achieved INTEGER NOT NULL DEFAULT 0, progressValue INTEGER NOT NULL DEFAULT 0);
CREATE TABLE carcolors (id INTEGER PRIMARY KEY AUTOINCREMENT, numcolor INTEGER, color TEXT, carid INTEGER);
CREATE TABLE extra_times (id INTEGER PRIMARY KEY AUTOINCREMENT, idcar INTEGER, idtrack INTEGER, checkpoint INTEGER, time REAL);
CREATE TABLE last_results (id INTEGER PRIMARY KEY AUTOINCREMENT, circuitId INTEGER, time_played TEXT, collisions INTEGER, laps INTEGER, ranking TEXT, lastWayPoint INTEGER, distance REAL);

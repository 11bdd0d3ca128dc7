-- Every table and column that the server reads or writes. Load it into an empty database:
--   mysql chop < schema.sql

CREATE TABLE habbos (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(50) NOT NULL,
  password VARCHAR(100) NOT NULL DEFAULT '',
  session VARCHAR(100) NOT NULL DEFAULT '',
  figure VARCHAR(255) NOT NULL DEFAULT '',
  poolfigure VARCHAR(255) NOT NULL DEFAULT '',
  gender CHAR(1) NOT NULL DEFAULT 'M',
  motto VARCHAR(100) NOT NULL DEFAULT '',
  consolemotto VARCHAR(100) NOT NULL DEFAULT '',
  credits INT NOT NULL DEFAULT 0,
  tickets INT NOT NULL DEFAULT 0,
  films INT NOT NULL DEFAULT 0,
  `rank` TINYINT UNSIGNED NOT NULL DEFAULT 1,
  -- Text such as "05.03.2024 14:07", as the login writes it.
  lastvisit VARCHAR(20) NOT NULL DEFAULT ''
);

CREATE TABLE bans (
  habboid INT NOT NULL,
  -- Text that the login parses day first (en-GB), such as "31/12/2030 23:59:00".
  expires VARCHAR(30) NOT NULL,
  message VARCHAR(255) NOT NULL DEFAULT ''
);

CREATE TABLE badges (
  userid INT NOT NULL,
  id VARCHAR(20) NOT NULL,
  current INT NOT NULL DEFAULT 0
);

CREATE TABLE fuserights (
  name VARCHAR(50) NOT NULL,
  `rank` TINYINT UNSIGNED NOT NULL
);

CREATE TABLE console_friends (
  senderid INT NOT NULL,
  receiverid INT NOT NULL,
  accepted INT NOT NULL DEFAULT 0
);

CREATE TABLE console_mail (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  toid INT NOT NULL
);

CREATE TABLE club_subscriptions (
  userid INT NOT NULL PRIMARY KEY,
  lastcheck VARCHAR(30) NOT NULL,
  daysremaining INT NOT NULL DEFAULT 0,
  remainingperiods INT NOT NULL DEFAULT 0,
  periodspassed INT NOT NULL DEFAULT 0
);

CREATE TABLE rooms (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NOT NULL DEFAULT '',
  description VARCHAR(255) NOT NULL DEFAULT '',
  password VARCHAR(50) NOT NULL DEFAULT '',
  -- A room with casts and no owner is a public room.
  owner VARCHAR(50) NOT NULL DEFAULT '',
  state INT NOT NULL DEFAULT 0,
  category INT NOT NULL DEFAULT 0,
  floorid INT NOT NULL DEFAULT 0,
  wallid INT NOT NULL DEFAULT 0,
  model VARCHAR(50) NOT NULL DEFAULT '',
  showowner INT NOT NULL DEFAULT 0,
  allrights INT NOT NULL DEFAULT 0,
  casts VARCHAR(255) NULL DEFAULT NULL,
  minrank TINYINT UNSIGNED NOT NULL DEFAULT 1,
  maxvisitors INT NOT NULL DEFAULT 25
);

-- Rooms in an older layout, that Core.Convert copies into rooms.
CREATE TABLE rooms2 (
  id INT NOT NULL PRIMARY KEY,
  name VARCHAR(100) NOT NULL DEFAULT '',
  description VARCHAR(255) NOT NULL DEFAULT '',
  floor INT NOT NULL DEFAULT 0,
  wallpaper INT NOT NULL DEFAULT 0,
  model VARCHAR(50) NOT NULL DEFAULT '',
  superusers INT NOT NULL DEFAULT 0,
  ccts VARCHAR(255) NULL DEFAULT NULL,
  visitors_max INT NOT NULL DEFAULT 25
);

CREATE TABLE room_categories (
  id INT NOT NULL PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  -- 2: categories of users' own rooms.
  type INT NOT NULL DEFAULT 2,
  mincreaterank TINYINT UNSIGNED NOT NULL DEFAULT 1,
  minviewrank TINYINT UNSIGNED NOT NULL DEFAULT 1,
  trading INT NOT NULL DEFAULT 0,
  parent INT NOT NULL DEFAULT 0
);

CREATE TABLE official_rooms (
  id INT NOT NULL PRIMARY KEY,
  popup_caption VARCHAR(100) NOT NULL DEFAULT '',
  popup_desc VARCHAR(255) NOT NULL DEFAULT '',
  show_details INT NOT NULL DEFAULT 0,
  picture_text VARCHAR(100) NOT NULL DEFAULT '',
  picture_ref VARCHAR(255) NOT NULL DEFAULT '',
  folder_id INT NOT NULL DEFAULT 0,
  tag VARCHAR(50) NOT NULL DEFAULT '',
  -- 1 tag, 2 guest room, 3 public room, 4 category.
  type INT NOT NULL,
  open INT NOT NULL DEFAULT 0,
  room_id INT NOT NULL DEFAULT 0
);

CREATE TABLE room_modeldata (
  model VARCHAR(50) NOT NULL PRIMARY KEY,
  roomomatic_subscr_only INT NOT NULL DEFAULT 0,
  door_x INT NOT NULL,
  door_y INT NOT NULL,
  door_h DOUBLE NOT NULL DEFAULT 0,
  door_z INT NOT NULL DEFAULT 2,
  -- One row a line, each ending in a carriage return; 'x' is a closed tile, a digit its height.
  heightmap TEXT NOT NULL,
  publicroom_items TEXT NOT NULL DEFAULT '',
  swimmingpool INT NOT NULL DEFAULT 0,
  specialcast_emitter VARCHAR(50) NOT NULL DEFAULT '',
  specialcast_interval INT UNSIGNED NOT NULL DEFAULT 0,
  specialcast_rnd_min INT UNSIGNED NOT NULL DEFAULT 0,
  specialcast_rnd_max INT UNSIGNED NOT NULL DEFAULT 0
);

-- The flat model that room creation uses.
INSERT INTO room_modeldata (model, door_x, door_y, door_h, door_z, heightmap) VALUES ('model_a', 3, 5, 0, 2,
  'xxxxxxxxxxxx\rxxxx00000000\rxxxx00000000\rxxxx00000000\rxxxx00000000\rxxx000000000\rxxxx00000000\rxxxx00000000\rxxxx00000000\rxxxx00000000\rxxxx00000000\rxxxx00000000\rxxxx00000000\rxxxx00000000\rxxxxxxxxxxxx\r');

CREATE TABLE room_modeldata_triggers (
  name VARCHAR(50) NOT NULL,
  model VARCHAR(50) NOT NULL,
  x INT NOT NULL,
  y INT NOT NULL
);

CREATE TABLE bobbafilter (
  word VARCHAR(100) NOT NULL
);

CREATE TABLE furniture_templates (
  id INT NOT NULL PRIMARY KEY,
  sprite VARCHAR(100) NOT NULL,
  -- decoration, dimmer, teleporter, stickie, soundset, or empty.
  type VARCHAR(20) NOT NULL DEFAULT '',
  typeid INT NOT NULL DEFAULT 0,
  length INT NOT NULL DEFAULT 1,
  width INT NOT NULL DEFAULT 1,
  top DOUBLE NOT NULL DEFAULT 0,
  colour VARCHAR(100) NOT NULL DEFAULT '',
  revision INT NOT NULL DEFAULT 0,
  tradeable INT NOT NULL DEFAULT 1,
  recycleable INT NOT NULL DEFAULT 1,
  door INT NOT NULL DEFAULT 0
);

CREATE TABLE catalogue_pages (
  indexid INT NOT NULL PRIMARY KEY,
  -- -1 puts a page at the top of the index.
  parentid INT NOT NULL DEFAULT -1,
  orderid INT NOT NULL DEFAULT 0,
  color INT NOT NULL DEFAULT 0,
  icon INT NOT NULL DEFAULT 0,
  minrank TINYINT UNSIGNED NOT NULL DEFAULT 1,
  displayname VARCHAR(100) NOT NULL,
  style_layout VARCHAR(50) NOT NULL DEFAULT 'default_3x3',
  img_header VARCHAR(100) NOT NULL DEFAULT '',
  img_side VARCHAR(100) NOT NULL DEFAULT '',
  label_description TEXT NOT NULL DEFAULT '',
  label_misc TEXT NOT NULL DEFAULT '',
  label_moredetails TEXT NOT NULL DEFAULT ''
);

CREATE TABLE catalogue_products (
  id INT NOT NULL PRIMARY KEY,
  name VARCHAR(100) NOT NULL,
  description VARCHAR(255) NOT NULL DEFAULT '',
  pageid INT NOT NULL,
  templateid INT NOT NULL,
  cost INT NOT NULL,
  -- 1: the product is the deal with the same id in catalogue_deals.
  deal INT NOT NULL DEFAULT 0
);

CREATE TABLE catalogue_deals (
  id INT NOT NULL,
  tid INT NOT NULL,
  amount INT NOT NULL DEFAULT 1
);

CREATE TABLE furniture (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  tid INT NOT NULL,
  ownerid INT NOT NULL,
  roomid INT NOT NULL DEFAULT 0,
  var VARCHAR(255) NOT NULL DEFAULT '',
  teleportid INT NOT NULL DEFAULT 0,
  soundmachine_soundset INT NOT NULL DEFAULT 0
);

CREATE TABLE furniture_moodlight (
  id INT NOT NULL PRIMARY KEY,
  roomid INT NOT NULL DEFAULT 0,
  preset_cur INT NOT NULL DEFAULT 1,
  preset_1 VARCHAR(50) NOT NULL,
  preset_2 VARCHAR(50) NOT NULL,
  preset_3 VARCHAR(50) NOT NULL
);

-- The items in a present box: id is the box's furniture id.
CREATE TABLE furniture_presents (
  id INT NOT NULL,
  itemid INT NOT NULL
);

CREATE TABLE vouchers (
  code VARCHAR(50) NOT NULL PRIMARY KEY,
  reward INT NOT NULL,
  onlyweb INT NOT NULL DEFAULT 0
);

-- cydazo: the tables and views that the admin pages read and write, and what a first run needs.
DROP DATABASE IF EXISTS cydazo;
CREATE DATABASE cydazo CHARACTER SET utf8mb4;
CREATE OR REPLACE USER cydazo@localhost IDENTIFIED BY 'cydazo';
GRANT ALL ON cydazo.* TO cydazo@localhost;
USE cydazo;

CREATE TABLE CoInfo (CoNo INT PRIMARY KEY, CoName VARCHAR(50), WebUpdateNet TINYINT DEFAULT 0,
  Message VARCHAR(200) DEFAULT '', UpdateTime DATETIME);

CREATE TABLE ManageAdmin (AdminId VARCHAR(20) PRIMARY KEY, Adminname VARCHAR(50), pwd VARCHAR(200),
  CoNo INT, class_id VARCHAR(50), flag INT DEFAULT 0, xynd DECIMAL(18,2) DEFAULT 0,
  xyndyy DECIMAL(18,2) DEFAULT 0, PercentNum DECIMAL(18,2) DEFAULT 0, unpass INT DEFAULT 0,
  AdminLevel INT DEFAULT 0, AdminHelper INT DEFAULT 0, ChipList INT DEFAULT 1, EditChip INT DEFAULT 1);
CREATE VIEW v_ManageAdmin_login AS SELECT * FROM ManageAdmin;

CREATE TABLE SessionInfo (SessionID VARCHAR(100), IdName VARCHAR(20), IdValue VARCHAR(20),
  ManageLevel VARCHAR(10), LoginTime DATETIME);

-- The bet types of each class: TmType for tmWin's chips, D3Type for D3Win's, P3Type for P3Win's.
CREATE TABLE TmType (sysid INT AUTO_INCREMENT PRIMARY KEY, CoNo INT, TmClassId VARCHAR(20),
  TmTypeId VARCHAR(20), TmTypeName VARCHAR(50), TmTypeValue VARCHAR(20));
CREATE TABLE D3Type LIKE TmType;
CREATE TABLE P3Type LIKE TmType;

-- The chips (bets); one sequence numbers the three tables, so that a sysid names one chip.
CREATE SEQUENCE ChipSeq;
CREATE TABLE tmWin (sysid INT PRIMARY KEY DEFAULT (NEXT VALUE FOR ChipSeq), CoNo INT,
  class_id VARCHAR(50), tmDateNo VARCHAR(20), TmClassId VARCHAR(20), TmClassName VARCHAR(50),
  TmTypeId VARCHAR(20), TmTypeName VARCHAR(50), tmno VARCHAR(50), tmnoMemo VARCHAR(100) DEFAULT '',
  tmnoValue VARCHAR(50) DEFAULT '', tmje DECIMAL(18,2), TmTypePl DECIMAL(18,3),
  UserId VARCHAR(20), UserName VARCHAR(50), userDate DATETIME DEFAULT CURRENT_TIMESTAMP,
  TmTypeFs DECIMAL(18,2) DEFAULT 0, TmTypeFsA DECIMAL(18,2) DEFAULT 0,
  TmTypeFsB DECIMAL(18,2) DEFAULT 0, TmTypeFsC DECIMAL(18,2) DEFAULT 0,
  IpAddress VARCHAR(50) DEFAULT '', tmnouser VARCHAR(50) DEFAULT '', UserLevel INT DEFAULT 0,
  RateMoney DECIMAL(18,2) DEFAULT 0, PercentNumA DECIMAL(18,2) DEFAULT 0,
  PercentNumB DECIMAL(18,2) DEFAULT 0, PercentNumC DECIMAL(18,2) DEFAULT 0,
  PercentNumD DECIMAL(18,2) DEFAULT 0, AdminId VARCHAR(20) DEFAULT '', Adminname VARCHAR(50) DEFAULT '',
  AdminIdB VARCHAR(20) DEFAULT '', AdminnameB VARCHAR(50) DEFAULT '', AdminIdC VARCHAR(20) DEFAULT '',
  AdminnameC VARCHAR(50) DEFAULT '', ManageDelete INT DEFAULT 0, manageover INT DEFAULT 0,
  ChipEdit INT DEFAULT 0, validate VARCHAR(100) DEFAULT '');
CREATE TABLE D3Win LIKE tmWin;
CREATE TABLE P3Win LIKE tmWin;
CREATE VIEW v_ZhWin AS SELECT *, 0 AS ChipType FROM tmWin
  UNION ALL SELECT *, 1 FROM D3Win UNION ALL SELECT *, 2 FROM P3Win;

-- Seed: the company, one company-level admin (sign-in admin / admin123), types and chips.
INSERT INTO CoInfo (CoNo, CoName) VALUES (1, '赛达娱乐');
INSERT INTO ManageAdmin (AdminId, Adminname, pwd, CoNo, class_id) VALUES
  ('admin', '管理员', '240010156000210028121245161029184145026196202140', 1, '01');
INSERT INTO TmType (CoNo, TmClassId, TmTypeId, TmTypeName, TmTypeValue) VALUES
  (1, '1', '101', '01', '42'), (1, '1', '102', '02', '42'), (1, '1', '103', '03', '42');
INSERT INTO D3Type (CoNo, TmClassId, TmTypeId, TmTypeName, TmTypeValue) VALUES
  (1, '30', '301', '直选', '900'), (1, '30', '302', '组选', '150');
INSERT INTO P3Type (CoNo, TmClassId, TmTypeId, TmTypeName, TmTypeValue) VALUES
  (1, '40', '401', '大', '2'), (1, '40', '402', '小', '2');
INSERT INTO tmWin (CoNo, class_id, tmDateNo, TmClassId, TmClassName, TmTypeId, TmTypeName, tmno, tmje, TmTypePl, UserId, UserName) VALUES
  (1, '0101', '2026001', '1', '特码', '101', '01', '01', 100, 42, 'u01', '张三');
INSERT INTO D3Win (CoNo, class_id, tmDateNo, TmClassId, TmClassName, TmTypeId, TmTypeName, tmno, tmje, TmTypePl, UserId, UserName) VALUES
  (1, '0101', '2026001', '30', '福彩3D', '301', '直选', '直选', 10, 900, 'u01', '张三');
INSERT INTO P3Win (CoNo, class_id, tmDateNo, TmClassId, TmClassName, TmTypeId, TmTypeName, tmno, tmje, TmTypePl, UserId, UserName) VALUES
  (1, '0101', '2026001', '40', '排列三', '401', '大', '大', 50, 2, 'u02', '李四');

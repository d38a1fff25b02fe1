-- The database and table that src/Connection.cs reads and writes; safe to run twice.
CREATE DATABASE IF NOT EXISTS phonebook;

CREATE TABLE IF NOT EXISTS phonebook.pbmaster (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    fname VARCHAR(50),
    lname VARCHAR(50),
    mname VARCHAR(50),
    gender VARCHAR(10),
    address VARCHAR(100),
    mnumber VARCHAR(20),
    bdate DATE
);

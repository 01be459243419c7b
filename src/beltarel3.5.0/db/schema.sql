-- Tables and columns of the back-office database that the Product Prepaid Setting page reads and deletes from.
-- Safe to run again: existing tables are kept.

CREATE TABLE IF NOT EXISTS productlevel (
    ProductLevelID INT NOT NULL PRIMARY KEY,
    ProductLevelName VARCHAR(100) NOT NULL DEFAULT '',
    ProductLevelOrder INT NOT NULL DEFAULT 0
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS productgroup (
    ProductGroupID INT NOT NULL PRIMARY KEY,
    ProductLevelID INT NOT NULL,
    ProductGroupName VARCHAR(100) NOT NULL DEFAULT '',
    ProductGroupOrdering INT NOT NULL DEFAULT 0
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS productdept (
    ProductDeptID INT NOT NULL PRIMARY KEY,
    ProductGroupID INT NOT NULL,
    ProductDeptName VARCHAR(100) NOT NULL DEFAULT '',
    ProductDeptOrdering INT NOT NULL DEFAULT 0
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS products (
    ProductID INT NOT NULL PRIMARY KEY,
    ProductDeptID INT NOT NULL,
    ProductCode VARCHAR(50) NOT NULL DEFAULT '',
    ProductName VARCHAR(200) NOT NULL DEFAULT '',
    ProductOrdering INT NOT NULL DEFAULT 0
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE IF NOT EXISTS productprice (
    ProductID INT NOT NULL PRIMARY KEY,
    ProductPrice DECIMAL(18, 4) NOT NULL DEFAULT 0
) DEFAULT CHARSET = utf8mb4;

-- One row a product that can be sold as prepaid: ProductPrepaidID is the product's ProductID.
CREATE TABLE IF NOT EXISTS productprepaidsetting (
    ProductPrepaidID INT NOT NULL PRIMARY KEY,
    AddPrepaidAmount DECIMAL(18, 4) NOT NULL DEFAULT 0,
    ForMemberOnly TINYINT(1) NOT NULL DEFAULT 0,
    ExpireDate DATE NULL,
    ExpireDateAfterCreate INT NULL,
    UpdateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE tb_Test (
AutoID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
Title nvarchar(100) NULL,
Description ntext NULL,
CreateDate datetime NULL,
DataFileld varchar(50) NULL
)

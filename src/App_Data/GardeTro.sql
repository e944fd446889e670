-- GardeTro database schema (SQL Server). Every table and column that the SQL in src/ names.

CREATE TABLE [tblUsers] (
    [fldId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [fldUsername] nvarchar(50) NOT NULL,
    [fldPassword] nvarchar(100) NOT NULL,
    [fldName] nvarchar(50) NULL,
    [fldLastName] nvarchar(50) NULL,
    [fldEmail] nvarchar(100) NULL,
    [fldActive] char(1) NOT NULL,
    [fldRoleId] int NOT NULL,
    [fldLastEntered] datetime NULL,
    [fldMailingAddress1] nvarchar(100) NULL,
    [fldMailingAddress2] nvarchar(100) NULL,
    [fldMailingMunicipalityId] int NULL,
    [fldMailingZipCode] nvarchar(10) NULL,
    [fldPhysicalAddress1] nvarchar(100) NULL,
    [fldPhysicalAddress2] nvarchar(100) NULL,
    [fldPhysicalMunicipalityId] int NULL,
    [fldPhysicalZipCode] nvarchar(10) NULL,
    [fldBirthDate] datetime NULL,
    [fldMainPhone] nvarchar(20) NULL,
    [fldWorkPhone] nvarchar(20) NULL,
    [fldMobilePhone] nvarchar(20) NULL,
    [fldGender] char(1) NULL,
    [fldActionUserId] int NULL,
    [fldActionDate] datetime NULL,
    [fldActionType] int NULL,
    [fldComments] nvarchar(max) NULL
);

CREATE TABLE [tblRoles] (
    [fldId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [fldDescription] nvarchar(100) NOT NULL
);

CREATE TABLE [tblPrivileges] (
    [fldId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [fldDescription] nvarchar(100) NOT NULL,
    [fldType] int NOT NULL,
    [fldToolTip] nvarchar(200) NULL
);

CREATE TABLE [tblPrivilegesRoles] (
    [fldId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [fldRoleId] int NOT NULL,
    [fldPrivilegeId] int NOT NULL
);

CREATE TABLE [tblLogs] (
    [fldId] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [fldMessage] nvarchar(max) NOT NULL,
    [fldActionUserId] int NULL,
    [fldDateTime] datetime NOT NULL,
    [fldType] int NOT NULL
);

CREATE TABLE [Municipalities] (
    [Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(100) NOT NULL
);

CREATE TABLE [Coops_Municipalities] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDCoop] int NOT NULL,
    [IDMunicipality] int NOT NULL
);

CREATE TABLE [ServicesCategories] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Description] nvarchar(100) NOT NULL
);

CREATE TABLE [Services] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CompanyName] nvarchar(100) NOT NULL,
    [CategoryId] int NOT NULL,
    [ContactFirstName] nvarchar(50) NULL,
    [ContactLastName] nvarchar(50) NULL,
    [Address] nvarchar(200) NULL,
    [City] nvarchar(50) NULL,
    [Municipality] nvarchar(100) NULL,
    [State] nvarchar(50) NULL,
    [ZIPCode] nvarchar(10) NULL,
    [Telephone1] nvarchar(20) NULL,
    [Telephone2] nvarchar(20) NULL,
    [Email] nvarchar(100) NULL,
    [Url] nvarchar(200) NULL,
    [CompanyDescription] nvarchar(max) NULL,
    [BannerID] int NULL
);

CREATE TABLE [News] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Title] nvarchar(200) NOT NULL,
    [Author] nvarchar(100) NULL,
    [NewsDate] datetime NOT NULL,
    [NewsTime] datetime NULL,
    [Content] nvarchar(max) NULL
);

CREATE TABLE [Events] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Title] nvarchar(200) NOT NULL,
    [Location] nvarchar(200) NULL,
    [BeginDate] datetime NOT NULL,
    [BeginTime] datetime NULL,
    [EndDate] datetime NOT NULL,
    [EndTime] datetime NULL,
    [MoreInfo] nvarchar(max) NULL,
    [Content] nvarchar(max) NULL
);

CREATE TABLE [Banners] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDArea] int NOT NULL,
    [ImageUrl] nvarchar(255) NULL,
    [ImageData] image NULL
);

CREATE TABLE [Contacts] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ContactFirstName] nvarchar(50) NULL,
    [ContactLastName] nvarchar(50) NULL,
    [DealerName] nvarchar(100) NULL,
    [Address] nvarchar(200) NULL,
    [City] nvarchar(50) NULL,
    [State] nvarchar(50) NULL,
    [ZIPCode] nvarchar(10) NULL,
    [Telephone1] nvarchar(20) NULL,
    [Telephone2] nvarchar(20) NULL,
    [Email] nvarchar(100) NULL,
    [Url] nvarchar(200) NULL
);

CREATE TABLE [Types] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Description] nvarchar(100) NOT NULL
);

CREATE TABLE [Makes] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Description] nvarchar(100) NOT NULL
);

CREATE TABLE [Boats] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDContact] int NULL,
    [IDType] int NULL,
    [IDMake] int NULL,
    [Year] nvarchar(4) NULL,
    [Length] nvarchar(10) NULL,
    [BeamFt] nvarchar(10) NULL,
    [BeamIn] nvarchar(10) NULL,
    [Price] nvarchar(20) NULL,
    [Description] nvarchar(max) NULL,
    [OtherType] nvarchar(100) NULL,
    [DatePosted] datetime NULL
);

CREATE TABLE [Photos] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDProperty] int NOT NULL,
    [ImageUrl] nvarchar(255) NULL,
    [AlternateText] nvarchar(max) NULL,
    [ImageData] image NULL
);

CREATE TABLE [Products] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(100) NOT NULL,
    [Summary] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL,
    [ImageUrl] nvarchar(255) NULL,
    [ImageDescription] nvarchar(200) NULL,
    [IDCategory] int NULL
);

CREATE TABLE [ProductBullets] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [IDProduct] int NOT NULL,
    [Description] nvarchar(max) NOT NULL
);

CREATE TABLE [Bulletins] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Title] nvarchar(200) NOT NULL,
    [Date] datetime NULL,
    [PdfUrl] nvarchar(255) NULL,
    [ThumbnailUrl] nvarchar(255) NULL
);

-- Stand-in for the member site's profile table (its database is not this site's), with sample members.
create table HS_MemberProfile (MemberID int primary key, UserName varchar(50), NickName varchar(50), SecondaryEmail varchar(100), HomePhone varchar(20), MobilePhone varchar(20), Address varchar(200));
insert into HS_MemberProfile values
(1001, '王小明', '小明', 'ming@example.com', '02-2345-6789', '0912345678', '台北市信義區松仁路1號'),
(1002, '李美華', '美華', '', '', '0922333444', '');

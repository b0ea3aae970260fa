create table Session (SessionID int primary key, Fields text, IsSendMail boolean);
create table SessionGroup (GroupID int primary key, SessionID int references Session, "Limit" int, CurrentRegister int not null default 0,
    RegStartDate timestamp, RegEndDate timestamp, Fields text, IsSendMail boolean);
create table Register (RegID serial primary key, GroupID int references SessionGroup, RegNO varchar(20) unique, MemberID int,
    IP varchar(50), Fields text, CreateDate timestamp, EMail varchar(100), Mobile varchar(20));
insert into Session values (1, '<fields><field name="Name" title="姓名" required="true" /><field name="EMail" title="E-Mail" required="true" />
<field name="MobilePhone" title="手機" required="true" /><field name="HomePhone" title="電話" /><field name="Address" title="地址" required="true" /></fields>', true);
insert into SessionGroup (GroupID, SessionID, "Limit") select g, 1, 30 from generate_series(110, 115) g;

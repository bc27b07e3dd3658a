-- The OA tables, in database zyoa, schema oa (ZYOA.OA.<TABLE> in the program's SQL).
-- Dates that the program writes as text ('yyyy-MM-dd HH:mm:ss') are varchar.

-- Framework: users, departments, roles, menus, logs
CREATE TABLE oa.system_user (
    user_sys_id varchar(20) PRIMARY KEY,
    user_id varchar(20) NOT NULL,
    uesr_name varchar(50) NOT NULL,
    user_code varchar(20),
    input_code varchar(20),
    role_id varchar(20),
    dept_id varchar(20),
    hospital_id varchar(20),
    flag_invalid int NOT NULL DEFAULT 0
);
CREATE TABLE oa.department (
    dept_id varchar(20) PRIMARY KEY,
    dept_name varchar(50) NOT NULL,
    input_code varchar(20),
    order_no int,
    hospital_id varchar(20)
);
CREATE TABLE oa.role (
    role_id varchar(20) PRIMARY KEY,
    role_name varchar(50) NOT NULL
);
CREATE TABLE oa.popedom_item (
    popedom_item_id int PRIMARY KEY,
    parent_id int NOT NULL DEFAULT 0,
    popedom_name varchar(50) NOT NULL,
    popedom_url varchar(200) NOT NULL DEFAULT '',
    system_id varchar(20) NOT NULL,
    order_no int
);
CREATE TABLE oa.role_popedom (
    role_id varchar(20) NOT NULL,
    popedom_item_id int NOT NULL,
    PRIMARY KEY (role_id, popedom_item_id)
);
CREATE TABLE oa.sys_settings_log (
    id serial PRIMARY KEY,
    user_sys_id varchar(20),
    system_id numeric,
    type int,
    class int,
    title varchar(200),
    log_date varchar(19)
);
CREATE TABLE oa.error_log (
    id serial PRIMARY KEY,
    user_sys_id varchar(20),
    source varchar(200),
    message text,
    detail text,
    log_date varchar(19)
);

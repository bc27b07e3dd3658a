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

-- Work plans (and the plan/summary types)
CREATE TABLE oa.work_plan_type (
    id serial PRIMARY KEY,
    plan_summary_name varchar(100) NOT NULL,
    type_flag varchar(1) NOT NULL,
    hospital_id varchar(20)
);
CREATE TABLE oa.work_plan_msg (
    id serial PRIMARY KEY,
    plan_type_id varchar(20),
    plan_type_name varchar(100),
    plan_writer varchar(50),
    dept_id varchar(20),
    dept_name varchar(50),
    plan_begin_date varchar(19),
    plan_end_date varchar(19),
    plan_simple_introduction varchar(500),
    plan_content text,
    plan_write_date varchar(19),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);
CREATE TABLE oa.work_plan_accept_person (
    id serial PRIMARY KEY,
    work_plan_msg_id int NOT NULL,
    accept_person varchar(50),
    accept_status varchar(1) NOT NULL DEFAULT '0',
    accpet_person_opinion text,
    accept_date varchar(19),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);

-- Work reports and their recipients
CREATE TABLE oa.work_report_msg (
    id serial PRIMARY KEY,
    report_title varchar(200),
    report_date varchar(19),
    report_content text,
    report_flag varchar(1) NOT NULL DEFAULT '0',
    write_report_person varchar(50),
    dept_id varchar(20),
    dept_name varchar(50),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);
CREATE TABLE oa.work_report_accept_person (
    id serial PRIMARY KEY,
    work_report_msg_id int NOT NULL,
    report_object_name varchar(50),
    accept_status varchar(1) NOT NULL DEFAULT '0',
    report_object_opinion text,
    process_date varchar(19),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);

-- Work summaries and their recipients
CREATE TABLE oa.work_summary_msg (
    id serial PRIMARY KEY,
    summary_title varchar(200),
    summary_type_id varchar(20),
    summary_type varchar(100),
    summary_date varchar(19),
    summary_content text,
    summary_person varchar(50),
    dept_id varchar(20),
    dept_name varchar(50),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);
CREATE TABLE oa.work_summary_accept_person (
    id serial PRIMARY KEY,
    work_summary_msg_id int NOT NULL,
    accept_person varchar(50),
    accept_status varchar(1) NOT NULL DEFAULT '0',
    accept_person_opinion text,
    accept_date varchar(19),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);

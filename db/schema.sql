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

-- In-patients and diagnoses that the work records look up
CREATE TABLE oa.patient (
    zyh varchar(20) PRIMARY KEY,
    patient_name varchar(50) NOT NULL,
    sex varchar(4),
    age varchar(10),
    bed_no varchar(10),
    dept_name varchar(50),
    input_code varchar(20)
);
CREATE TABLE oa.diagnosis (
    diagnosis_code varchar(20) PRIMARY KEY,
    diagnosis_name varchar(100) NOT NULL,
    input_code varchar(20)
);

-- Work records: death discussions, leader checks, nursing ward rounds, safety checks
CREATE TABLE oa.die_discuss_record (
    id serial PRIMARY KEY,
    record_date varchar(19),
    presider varchar(20),
    join_person varchar(500),
    join_person_id varchar(200),
    patient varchar(50),
    pat_in_hos_code varchar(20),
    diagnosis_name varchar(100),
    diagnosis_code varchar(20),
    discuss_main_point text,
    dept_id varchar(20),
    dept_name varchar(50),
    hospital_id varchar(20)
);
CREATE TABLE oa.leader_check_record (
    id serial PRIMARY KEY,
    check_time varchar(19),
    check_content text,
    check_person varchar(200),
    check_person_id varchar(200),
    hospital_depart_question text,
    hospital_sign varchar(20),
    hospital_sign_date varchar(19),
    depart_hospital_question text,
    depart_sign varchar(20),
    depart_sign_date varchar(19),
    dept_id varchar(20),
    dept_name varchar(50),
    hospital_id varchar(20)
);
CREATE TABLE oa.nursing_check_room_record (
    id serial PRIMARY KEY,
    check_time varchar(19),
    bed_no varchar(10),
    patient_name varchar(50),
    diagnosis varchar(100),
    diagnosis_code varchar(20),
    check_person varchar(20),
    join_count int,
    check_room_record text,
    join_person_sign varchar(500),
    join_person_sign_id varchar(200),
    dept_id varchar(20),
    dept_name varchar(50),
    hospital_id varchar(20)
);
CREATE TABLE oa.safe_work_check_record (
    id serial PRIMARY KEY,
    check_time varchar(19),
    check_depart varchar(20),
    check_sitation text,
    make_measure text,
    dept_id varchar(20),
    dept_name varchar(50),
    hospital_id varchar(20)
);

-- Teaching staff, quality checks, critical-patient rescues, nursing quality
CREATE TABLE oa.nursing_teacher_info (
    id serial PRIMARY KEY,
    teacher_name varchar(50),
    gender varchar(4),
    education varchar(20),
    age int,
    teach_years int,
    titles varchar(50),
    paper text,
    reward text,
    teaching_situation text,
    dept_id varchar(20),
    dept_name varchar(50),
    hospital_id varchar(20)
);
CREATE TABLE oa.work_check_record (
    id serial PRIMARY KEY,
    check_time varchar(19),
    check_method varchar(100),
    check_person varchar(100),
    check_content text,
    check_situation text,
    dept_id varchar(20),
    dept_name varchar(50),
    hospital_id varchar(20)
);
CREATE TABLE oa.grave_sickman_rescue_record (
    id serial PRIMARY KEY,
    patient_name varchar(50),
    gender varchar(4),
    age varchar(10),
    bed_no varchar(10),
    pat_in_hosid varchar(20),
    diagnosis varchar(100),
    diagnosis_code varchar(20),
    main_rescue text,
    outcome varchar(100),
    rescue_days varchar(10),
    simple_sick_sitation text,
    join_rescue_person varchar(500),
    join_person_id varchar(200),
    write_date varchar(19),
    dept_id varchar(20),
    dept_name varchar(50),
    hospital_id varchar(20)
);
CREATE TABLE oa.nursing_quality (
    id serial PRIMARY KEY,
    check_month varchar(7),
    discuss_time varchar(19),
    presider varchar(50),
    question_defect text,
    question_defect_analysis text,
    make_measure text,
    effect_evaluate text,
    join_person varchar(500),
    join_person_id varchar(200),
    evaluate_sign varchar(50),
    evaluate_time varchar(19),
    dept_id varchar(20),
    dept_name varchar(50),
    hospital_id varchar(20)
);

-- SMS contacts, groups and the messages queued for the outside SMS sender (SEND_FLAG 0)
CREATE TABLE oa.phone_user (
    user_id serial PRIMARY KEY,
    user_name varchar(50) NOT NULL,
    order_no int,
    user_class int NOT NULL DEFAULT 0,
    invalid_flag int NOT NULL DEFAULT 0,
    user_phonenum varchar(20)
);
CREATE TABLE oa.phone_message (
    message_id serial PRIMARY KEY,
    message_content text,
    send_phonenum varchar(20),
    send_flag int NOT NULL DEFAULT 0,
    send_time timestamp(0),
    sourse varchar(50),
    expect_time timestamp(0),
    create_time timestamp(0)
);
CREATE TABLE oa.phone_group (
    id serial PRIMARY KEY,
    group_name varchar(50) NOT NULL,
    flag_invalid varchar(1) NOT NULL DEFAULT '0'
);
CREATE TABLE oa.phone_group_user (
    id serial PRIMARY KEY,
    phone_group_id int NOT NULL,
    user_id int NOT NULL
);

-- Documents: sent documents, their recipients and attachments (send_file_msg_id of an attachment
-- is the form's guid until the document is saved)
CREATE TABLE oa.send_files_msg (
    id serial PRIMARY KEY,
    send_file_title varchar(200),
    send_file_content text,
    send_person varchar(50),
    send_date varchar(19),
    is_msg varchar(1),
    is_short_msg varchar(1),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);
CREATE TABLE oa.send_file_accept_person (
    id serial PRIMARY KEY,
    send_file_msg_id int NOT NULL,
    accept_person_name varchar(50),
    accept_status varchar(1) NOT NULL DEFAULT '0',
    user_sys_id varchar(20),
    user_id varchar(20),
    process_date varchar(19),
    accept_person_opinion text,
    hospital_id varchar(20)
);
CREATE TABLE oa.send_files_annex_files (
    id serial PRIMARY KEY,
    send_file_msg_id varchar(50) NOT NULL,
    file_name varchar(300),
    annex_person varchar(50),
    upload_time varchar(19),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);

-- In-site messages (user_sys_id is the receiver) and the ones already received
CREATE TABLE oa.message_record (
    id serial PRIMARY KEY,
    message_class_id int,
    message_title varchar(200),
    message_content text,
    source_user varchar(20),
    user_sys_id varchar(20),
    message_to_type int,
    message_status varchar(1),
    send_time varchar(19)
);
CREATE TABLE oa.message_record_bak (LIKE oa.message_record);

-- Workflows, their nodes (root: parent_node_id -1) and executors (executor_type 0 user, 1 role,
-- 2 department, its id in user_id); tasks, their attachments (task_msg_id is the form's guid until
-- the task is saved) and approval opinions
CREATE TABLE oa.work_flow_msg (
    id serial PRIMARY KEY,
    flow_name varchar(100),
    create_date varchar(19),
    create_person varchar(50),
    flow_introduction text,
    flag_use int NOT NULL DEFAULT 1,
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);
CREATE TABLE oa.work_flow_node_msg (
    id serial PRIMARY KEY,
    work_flow_msg_id int NOT NULL,
    node_name varchar(100),
    parent_node_id int NOT NULL DEFAULT -1,
    is_back varchar(1),
    form_name varchar(100),
    hospital_id varchar(20)
);
CREATE TABLE oa.work_flow_node_executor (
    id serial PRIMARY KEY,
    work_flow_msg_id int,
    work_flow_node_id int NOT NULL,
    executor_type int NOT NULL,
    executor_name varchar(100),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);
CREATE TABLE oa.task_msg (
    id serial PRIMARY KEY,
    task_title varchar(200),
    task_introduction text,
    work_flow_msg_id int,
    work_flow_name varchar(100),
    work_flow_node_id int,
    is_back varchar(1),
    task_status varchar(1) NOT NULL DEFAULT '0',
    write_time varchar(19),
    begin_time varchar(19),
    finish_time varchar(19),
    user_id varchar(20),
    user_name varchar(50),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);
CREATE TABLE oa.task_msg_annex_files (
    id serial PRIMARY KEY,
    task_msg_id varchar(50) NOT NULL,
    work_flow_msg_id int,
    file_name varchar(300),
    annex_person varchar(50),
    upload_time varchar(19),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);
CREATE TABLE oa.task_approval_opinion (
    id serial PRIMARY KEY,
    task_msg_id int NOT NULL,
    work_flow_msg_id int,
    work_flow_node_id int,
    approval_opinion text,
    approval_person varchar(50),
    approval_time varchar(19),
    approval_flag varchar(1),
    user_id varchar(20),
    user_sys_id varchar(20),
    hospital_id varchar(20)
);

-- A small data set: one hospital (0001), two departments, two roles, three users (work numbers
-- 1001-1003, which some given SQL compares unquoted), menus.
INSERT INTO oa.department (dept_id, dept_name, input_code, order_no, hospital_id) VALUES
    ('D01', '内科', 'NK', 1, '0001'),
    ('D02', '外科', 'WK', 2, '0001');
INSERT INTO oa.role (role_id, role_name) VALUES ('1', '护士长'), ('2', '护士');
INSERT INTO oa.system_user (user_sys_id, user_id, uesr_name, user_code, input_code, role_id, dept_id, hospital_id) VALUES
    ('1', '1001', '张三', 'zhangsan', 'ZS', '1', 'D01', '0001'),
    ('2', '1002', '李四', 'lisi', 'LS', '2', 'D01', '0001'),
    ('3', '1003', '王五', 'wangwu', 'WW', '2', 'D02', '0001');
-- SystemID 1 (OA) and LeaderSystemID 2 (leaders)
INSERT INTO oa.popedom_item (popedom_item_id, parent_id, popedom_name, popedom_url, system_id, order_no) VALUES
    (10, 0, '工作计划', '', '1', 1),
    (11, 10, '我的计划', 'WorkPlan.aspx', '1', 2),
    (12, 10, '计划类型', 'WorkPlanType.aspx', '1', 3),
    (20, 0, '工作记录', '', '1', 4),
    (21, 20, '死亡病例讨论', 'DieDiscussRecord.aspx', '1', 5),
    (30, 0, '领导查阅', '', '2', 6),
    (31, 30, '工作汇报', 'WorkReportLead.aspx', '2', 7),
    (40, 0, '公文', '', '2', 8),
    (41, 40, '收文', 'AcceptFiles.aspx', '2', 9);
INSERT INTO oa.role_popedom (role_id, popedom_item_id) VALUES
    ('1', 10), ('1', 11), ('1', 12), ('1', 20), ('1', 21), ('1', 30), ('1', 31), ('1', 40), ('1', 41),
    ('2', 10), ('2', 11), ('2', 20), ('2', 21);
INSERT INTO oa.work_plan_type (plan_summary_name, type_flag, hospital_id) VALUES
    ('月度计划', '1', '0001'), ('年度计划', '1', '0001'), ('月度总结', '2', '0001');
INSERT INTO oa.patient (zyh, patient_name, sex, age, bed_no, dept_name, input_code) VALUES
    ('ZY0001', '赵六', '男', '65', '12', '内科', 'ZL'),
    ('ZY0002', '钱七', '女', '48', '03', '外科', 'QQ');
INSERT INTO oa.diagnosis (diagnosis_code, diagnosis_name, input_code) VALUES
    ('I21.9', '急性心肌梗死', 'JXXJGS'),
    ('J18.9', '肺炎', 'FY');

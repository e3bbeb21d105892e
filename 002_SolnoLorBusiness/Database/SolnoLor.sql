-- SolnoLor.db schema: every table and column the SQL in src/ and the Entity classes use,
-- plus the common_code rows the code's constants and joins need.
-- Plain SQLite. Times are text written by strftime('%Y-%m-%d %H:%M:%f','now','localtime').
-- Types follow the entities: decimal -> NUMERIC, int/long -> INTEGER, double -> REAL, string -> TEXT.

-- System: program version, code names, company share codes (single row)
CREATE TABLE IF NOT EXISTS application_info_table (
    field_name  TEXT PRIMARY KEY,
    field_value TEXT
);

CREATE TABLE IF NOT EXISTS common_code (
    classify_code NUMERIC NOT NULL,
    classify_name TEXT,
    project_code  NUMERIC NOT NULL,
    project_name  TEXT,
    update_user   TEXT,
    update_time   TEXT,
    create_user   TEXT,
    create_time   TEXT,
    PRIMARY KEY (classify_code, project_code)
);

CREATE TABLE IF NOT EXISTS globle_info (
    a_code              TEXT,
    b_code              TEXT,
    a_abbreviation      TEXT,
    b_abbreviation      TEXT,
    a_import_roster_url TEXT,
    b_import_roster_url TEXT,
    s_h_distinguish     NUMERIC,
    file_export_url     TEXT,
    update_user         TEXT,
    update_time         TEXT,
    create_user         TEXT,
    create_time         TEXT
);

-- Meeting: basic info, progress, motions, directors, lawyers (from the cloud)
CREATE TABLE IF NOT EXISTS meeting_info_table (
    meeting_id         TEXT PRIMARY KEY,
    meeting_name       TEXT,
    company_code       TEXT,
    meeting_status     NUMERIC,
    conven_date        TEXT,
    conven_datetime    TEXT,
    plan_time          TEXT,
    notice_time        TEXT,
    a_register_date    TEXT,
    b_register_date    TEXT,
    conven_place       TEXT,
    meeting_contacts   TEXT,
    recorder           TEXT,
    vote_counter       TEXT,
    scrutiteer         TEXT,
    convener           TEXT,
    persenter          TEXT,
    server_update_time TEXT,
    version            INTEGER,
    lawyer_change_flag NUMERIC,
    update_user        TEXT,
    update_time        TEXT,
    create_user        TEXT,
    create_time        TEXT
);

CREATE TABLE IF NOT EXISTS meeting_process_info_table (
    meeting_id      TEXT PRIMARY KEY,
    meeting_process NUMERIC,
    update_user     TEXT,
    update_time     TEXT,
    create_user     TEXT,
    create_time     TEXT
);

CREATE TABLE IF NOT EXISTS motion_info_table (
    motion_id                  TEXT NOT NULL,
    meeting_id                 TEXT NOT NULL,
    father_motion_id           TEXT,
    bill_no_sort               NUMERIC,
    motion_no                  TEXT,
    motion_name                TEXT,
    motion_type                NUMERIC,
    need_vote                  NUMERIC,
    mutex_motion               NUMERIC,
    select_person_num          NUMERIC,
    election_type              NUMERIC,
    min_holder_independent_cnt NUMERIC,
    update_user                TEXT,
    update_time                TEXT,
    create_user                TEXT,
    create_time                TEXT,
    PRIMARY KEY (meeting_id, motion_id)
);

CREATE TABLE IF NOT EXISTS mutex_motion_table (
    meeting_id  TEXT,
    group_id    TEXT,
    motion_id   TEXT,
    update_user TEXT,
    update_time TEXT,
    create_user TEXT,
    create_time TEXT
);

CREATE TABLE IF NOT EXISTS directors_info_table (
    meeting_id         TEXT NOT NULL,
    directors_id       TEXT NOT NULL,
    number_id          NUMERIC,
    directors_name     TEXT,
    certificate_id     TEXT,
    if_matching        NUMERIC,
    directors_position TEXT,
    directors_identity TEXT,
    attend_status      NUMERIC,
    non_attendance     TEXT,
    update_user        TEXT,
    update_time        TEXT,
    create_user        TEXT,
    create_time        TEXT,
    PRIMARY KEY (meeting_id, directors_id)
);

CREATE TABLE IF NOT EXISTS lawyer_table (
    meeting_id       TEXT,
    client_lawyer_id NUMERIC,
    lawyer_id        TEXT,
    lawyer_name      TEXT,
    lawyer_company   TEXT,
    update_user      TEXT,
    update_time      TEXT,
    create_user      TEXT,
    create_time      TEXT
);

-- Shareholder roster (imported DBF files)
CREATE TABLE IF NOT EXISTS roster_path_table (
    meeting_id          TEXT,
    a_import_roster_url TEXT,
    b_import_roster_url TEXT,
    update_user         TEXT,
    update_time         TEXT,
    create_user         TEXT,
    create_time         TEXT
);

CREATE TABLE IF NOT EXISTS holding_total_info_table (
    meeting_id                     TEXT,
    a_authorized_date              TEXT,
    a_total_cnt                    NUMERIC,
    a_natural_personal_holding_cnt NUMERIC,
    a_organization_holding_cnt     NUMERIC,
    a_account_cnt                  NUMERIC,
    a_natural_personal_account_cnt NUMERIC,
    a_organization_account_cnt     NUMERIC,
    b_authorized_date              TEXT,
    b_total_cnt                    NUMERIC,
    b_natural_personal_holding_cnt NUMERIC,
    b_organization_holding_cnt     NUMERIC,
    b_account_cnt                  NUMERIC,
    b_natural_personal_account_cnt NUMERIC,
    b_organization_account_cnt     NUMERIC,
    update_user                    TEXT,
    update_time                    TEXT,
    create_user                    TEXT,
    create_time                    TEXT
);

CREATE TABLE IF NOT EXISTS merge_holding_info_table (
    meeting_id           TEXT,
    holder_name          TEXT,
    certificate_id       TEXT,
    a_b_distinguish      NUMERIC,
    min_security_account TEXT,
    holding_cnt          NUMERIC,
    holding_cnt_ratio    REAL,
    current_address      TEXT,
    telephone            TEXT,
    postal_code          TEXT,
    update_user          TEXT,
    update_time          TEXT,
    create_user          TEXT,
    create_time          TEXT
);

CREATE TABLE IF NOT EXISTS credit_detail_table (
    meeting_id          TEXT,
    row_no              NUMERIC,
    credit_account_name TEXT,
    certificate_id      TEXT,
    credit_account_code TEXT,
    securities_name     TEXT,
    securities_code     TEXT,
    freeze_holding_cnt  NUMERIC,
    current_address     TEXT,
    credit_holding_cnt  NUMERIC,
    record_date         TEXT,
    update_user         TEXT,
    update_time         TEXT,
    create_user         TEXT,
    create_time         TEXT
);

CREATE TABLE IF NOT EXISTS roster_big_holder_table (
    meeting_id        TEXT,
    holder_name       TEXT,
    certificate_id    TEXT,
    holding_cnt       INTEGER,
    holding_cnt_ratio REAL,
    update_user       TEXT,
    update_time       TEXT,
    create_user       TEXT,
    create_time       TEXT
);

CREATE TABLE IF NOT EXISTS non_min_holder_table (
    meeting_id      TEXT,
    holder_name     TEXT,
    certificate_id  TEXT,
    a_b_distinguish NUMERIC,
    update_user     TEXT,
    update_time     TEXT,
    create_user     TEXT,
    create_time     TEXT
);

CREATE TABLE IF NOT EXISTS avoid_voter_table (
    holder_name          TEXT,
    certificate_id       TEXT,
    a_b_distinguish      NUMERIC,
    meeting_id           TEXT,
    motion_id            TEXT,
    min_security_account TEXT,
    holding_cnt          NUMERIC,
    holding_cnt_ratio    REAL,
    current_address      TEXT,
    telephone            TEXT,
    postal_code          TEXT,
    update_user          TEXT,
    update_time          TEXT,
    create_user          TEXT,
    create_time          TEXT
);

-- Attendance: registered / signed-in holders and their proxies
CREATE TABLE IF NOT EXISTS implication_holder_table (
    meeting_id            TEXT,
    holder_name           TEXT,
    certificate_id        TEXT,
    a_b_distinguish       NUMERIC,
    if_collection_account NUMERIC,
    min_security_account  TEXT,
    holding_cnt           NUMERIC,
    holding_cnt_ratio     REAL,
    attend_cnt            NUMERIC,
    sign                  NUMERIC,
    pre_registration      NUMERIC,
    attend_type           NUMERIC,
    vote_id               TEXT,
    current_address       TEXT,
    telephone             TEXT,
    postal_code           TEXT,
    update_user           TEXT,
    update_time           TEXT,
    create_user           TEXT,
    create_time           TEXT
);

CREATE TABLE IF NOT EXISTS mandatary_info_table (
    mandatary_id          INTEGER, -- the code takes MAX(mandatary_id) + 1
    holder_name           TEXT,
    certificate_id        TEXT,
    a_b_distinguish       NUMERIC,
    meeting_id            TEXT,
    mandatary_name        TEXT,
    mandatary_certificate TEXT,
    update_user           TEXT,
    update_time           TEXT,
    create_user           TEXT,
    create_time           TEXT
);

-- Live votes (column order matters: the code inserts with a bare VALUES list)
CREATE TABLE IF NOT EXISTS holder_vote_detail_table (
    meeting_id                 TEXT,
    holder_name                TEXT,
    certificate_id             TEXT,
    a_b_distinguish            NUMERIC,
    security_account           TEXT,
    motion_id                  TEXT,
    vote_status                NUMERIC,
    sum_motion_holder_vote_cnt NUMERIC,
    holder_account_agree_cnt   NUMERIC,
    holder_account_oppose_cnt  NUMERIC,
    holder_account_waiver_cnt  NUMERIC,
    if_collection_account      NUMERIC,
    update_user                TEXT,
    update_time                TEXT,
    create_user                TEXT,
    create_time                TEXT
);

-- Network votes (imported detail files) and live/net conflicts
CREATE TABLE IF NOT EXISTS net_vote_detail_table (
    meeting_id                    TEXT,
    motion_id                     TEXT,
    holder_name                   TEXT,
    certificate_id                TEXT,
    a_b_distinguish               NUMERIC,
    min_security_account          TEXT,
    attend_cnt                    NUMERIC,
    vote_time                     TEXT,
    issue_number                  TEXT,
    sub_issue_number              TEXT,
    vote_mode                     NUMERIC,
    vote_count                    NUMERIC,
    vote_status                   NUMERIC,
    file_source                   TEXT,
    collection_account_agree_cnt  NUMERIC,
    collection_account_oppose_cnt NUMERIC,
    collection_account_waiver_cnt NUMERIC,
    non_vote_cnt                  NUMERIC,
    if_collection_account         NUMERIC,
    if_invalid_ticket             NUMERIC,
    invalid_ticket_reason         NUMERIC,
    if_repair_ticket              NUMERIC,
    update_user                   TEXT,
    update_time                   TEXT,
    create_user                   TEXT,
    create_time                   TEXT
);

CREATE TABLE IF NOT EXISTS network_voters_table (
    meeting_id            TEXT,
    holder_name           TEXT,
    certificate_id        TEXT,
    a_b_distinguish       NUMERIC,
    if_collection_account NUMERIC,
    attend_cnt            NUMERIC,
    voter_identification  NUMERIC,
    update_user           TEXT,
    update_time           TEXT,
    create_user           TEXT,
    create_time           TEXT
);

CREATE TABLE IF NOT EXISTS live_net_conflict_manage_table (
    meeting_id     TEXT,
    holder_name    TEXT,
    certificate_id TEXT,
    if_live_net    NUMERIC,
    update_user    TEXT,
    update_time    TEXT,
    create_user    TEXT,
    create_time    TEXT
);

-- Network vote totals: one row per meeting (REPLACE INTO needs meeting_id unique), one per motion
CREATE TABLE IF NOT EXISTS network_vote_info_table (
    meeting_id                   TEXT PRIMARY KEY,
    a_network_vote_shares_cnt    NUMERIC,
    a_network_vote_holder_cnt    NUMERIC,
    a_network_vote_ratio         REAL,
    b_network_vote_shares_cnt    NUMERIC,
    b_network_vote_holder_cnt    NUMERIC,
    b_network_vote_ratio         REAL,
    network_vote_shares_cnt      NUMERIC,
    network_vote_holder_cnt      NUMERIC,
    network_vote_ratio           REAL,
    a_min_holder_vote_shares_cnt NUMERIC,
    a_min_holder_vote_holder_cnt NUMERIC,
    a_min_holder_vote_ratio      REAL,
    b_min_holder_vote_shares_cnt NUMERIC,
    b_min_holder_vote_holder_cnt NUMERIC,
    b_min_holder_vote_ratio      REAL,
    min_holder_vote_shares_cnt   NUMERIC,
    min_holder_vote_holder_cnt   NUMERIC,
    min_holder_vote_ratio        REAL,
    update_user                  TEXT,
    update_time                  TEXT,
    create_user                  TEXT,
    create_time                  TEXT
);

CREATE TABLE IF NOT EXISTS motion_net_count_detail_table (
    motion_id                   TEXT NOT NULL,
    meeting_id                  TEXT NOT NULL,
    a_net_agree_cnt             NUMERIC,
    a_net_oppose_cnt            NUMERIC,
    a_net_waiver_cnt            NUMERIC,
    a_net_not_vote_cnt          NUMERIC,
    b_net_agree_cnt             NUMERIC,
    b_net_oppose_cnt            NUMERIC,
    b_net_waiver_cnt            NUMERIC,
    b_net_not_vote_cnt          NUMERIC,
    net_min_holder_agree_cnt    NUMERIC,
    net_min_holder_oppose_cnt   NUMERIC,
    net_min_holder_waiver_cnt   NUMERIC,
    net_min_holder_not_vote_cnt NUMERIC,
    all_net_agree_cnt           NUMERIC,
    all_net_oppose_cnt          NUMERIC,
    all_net_waiver_cnt          NUMERIC,
    all_net_not_vote_cnt        NUMERIC,
    update_user                 TEXT,
    update_time                 TEXT,
    create_user                 TEXT,
    create_time                 TEXT,
    PRIMARY KEY (meeting_id, motion_id)
);

-- Rows: program version (the start compares it with Context.curVerNo)
INSERT OR IGNORE INTO application_info_table (field_name, field_value) VALUES ('appVersion', '1.0.0.0');

-- Rows: code names for the classify codes of Constant.ComCodeType, plus 21 (vote mode) and 26 (invalid ticket reason)
INSERT OR REPLACE INTO common_code (classify_code, classify_name, project_code, project_name) VALUES
    (1, 'A股B股区分', 0, 'A股'),
    (1, 'A股B股区分', 1, 'B股'),
    (1, 'A股B股区分', 2, 'AB股'),
    (2, '议案类型', 0, '普通议案'),
    (2, '议案类型', 1, '特别议案'),
    (2, '议案类型', 2, '累计议案'),
    (3, '是否需要表决', 0, '否'),
    (3, '是否需要表决', 1, '是'),
    (4, '是否互斥议案', 0, '否'),
    (4, '是否互斥议案', 1, '是'),
    (7, '会议状态', 0, '会议创建'),
    (7, '会议状态', 1, '会议审批'),
    (7, '会议状态', 2, '会议公告'),
    (7, '会议状态', 3, '会议召开'),
    (7, '会议状态', 4, '会议归档'),
    (7, '会议状态', 5, '归档完成'),
    (8, '是否已签到', 0, '未签到'),
    (8, '是否已签到', 1, '已签到'),
    (9, '是否预登记', 0, '未预登记'),
    (9, '是否预登记', 1, '已预登记'),
    (10, '列席出席方式', 0, '未出席'),
    (10, '列席出席方式', 1, '现场出席'),
    (10, '列席出席方式', 2, '委托出席'),
    (11, '投票状态', 0, '反对'),
    (11, '投票状态', 1, '同意'),
    (11, '投票状态', 2, '弃权'),
    (14, '出席状态', 0, '出席'),
    (14, '出席状态', 1, '通讯方式出席'),
    (14, '出席状态', 3, '缺席'),
    (14, '出席状态', 4, '未反馈'),
    (15, '本埠否', 0, '深市'),
    (15, '本埠否', 1, '沪市'),
    (16, '已统计否', 0, '未统计'),
    (16, '已统计否', 1, '已统计'),
    (17, '会议进度', 0, '未开始'),
    (17, '会议进度', 110, '基本信息'),
    (17, '会议进度', 120, '股东名册导入'),
    (17, '会议进度', 130, '议案信息'),
    (17, '会议进度', 140, '出席登记'),
    (17, '会议进度', 210, '现场签到'),
    (17, '会议进度', 220, '表决录入'),
    (17, '会议进度', 225, '网络投票'),
    (17, '会议进度', 230, '表决统计'),
    (18, '选举方式', 0, '等额选举'),
    (18, '选举方式', 1, '差额选举'),
    (19, '律所是否变更', 0, '未变更'),
    (19, '律所是否变更', 1, '已变更'),
    (21, '投票方式', 0, '现场投票'),
    (21, '投票方式', 1, '互联网投票'),
    (21, '投票方式', 2, '交易系统投票'),
    (26, '无效原因', 0, '重复投票'),
    (26, '无效原因', 1, '本地设置关联股东冲突'),
    (26, '无效原因', 2, '累计投票制议案总票数大于出席股数'),
    (26, '无效原因', 3, '累计投票制议案超过应选人数');

-- i-Repo Link Tool がエクスポート・インポートする IRLK テーブル
CREATE TABLE irlk_sys_common (
    com_key text PRIMARY KEY,
    com_value text
);

CREATE TABLE irlk_master_datasource (
    datasource_id bigint PRIMARY KEY,
    datasource_name text,
    datasource_type integer
);

CREATE SEQUENCE irlk_sequence_mapping_id;

CREATE TABLE irlk_mapping_index (
    mapping_id bigint PRIMARY KEY,
    input_datasource_id bigint,
    output_datasource_id bigint,
    mapping_code text,
    mapping_name text,
    lock_status integer,
    mapping_type_id bigint,
    sys_regist_term text,
    sys_regist_user text,
    sys_regist_time timestamp,
    sys_update_term text,
    sys_update_user text,
    sys_update_time timestamp
);

CREATE TABLE irlk_mapping (
    mapping_id bigint,
    seq integer,
    input_key_1 text,
    input_key_2 text,
    input_key_3 text,
    input_key_4 text,
    input_key_5 text,
    input_key_6 text,
    input_key_7 text,
    input_key_8 text,
    input_key_9 text,
    input_key_10 text,
    output_key_1 text,
    output_key_2 text,
    output_key_3 text,
    output_key_4 text,
    output_key_5 text,
    output_key_6 text,
    output_key_7 text,
    output_key_8 text,
    output_key_9 text,
    output_key_10 text,
    sys_regist_term text,
    sys_regist_user text,
    sys_regist_time timestamp,
    sys_update_term text,
    sys_update_user text,
    sys_update_time timestamp,
    PRIMARY KEY (mapping_id, seq)
);

CREATE TABLE irlk_extraction_condition (
    mapping_id bigint,
    seq integer,
    key_1 text,
    key_2 text,
    key_3 text,
    key_4 text,
    key_5 text,
    key_6 text,
    key_7 text,
    key_8 text,
    key_9 text,
    key_10 text,
    data_type integer,
    compare_operators integer,
    comparetive_value text,
    api_parameter_seq integer,
    combined_conditions integer,
    sys_regist_term text,
    sys_regist_user text,
    sys_regist_time timestamp,
    sys_update_term text,
    sys_update_user text,
    sys_update_time timestamp,
    PRIMARY KEY (mapping_id, seq)
);

CREATE TABLE irlk_additional_element (
    mapping_id bigint,
    seq integer,
    element_type integer,
    key_1 text,
    key_2 text,
    key_3 text,
    key_4 text,
    key_5 text,
    sys_regist_term text,
    sys_regist_user text,
    sys_regist_time timestamp,
    sys_update_term text,
    sys_update_user text,
    sys_update_time timestamp,
    PRIMARY KEY (mapping_id, seq)
);

-- The seven tables load fills from the report files of conflicte/temp/ (see src/FormAutentificare.cs).
-- Every column is text: the reports hold free text, times and numbers, and '-' where a value is missing.
CREATE TABLE IF NOT EXISTS general_situation (`day` text, `car` text, `type` text, `value_one` text, `value_two` text);
CREATE TABLE IF NOT EXISTS io_situation (`day` text, `car` text, `time` text, `event` text, `type` text, `latitude_s` text, `longitude_s` text);
CREATE TABLE IF NOT EXISTS tracking_situation (`day` text, `car` text, `type` text, `duration_string` text, `from` text, `to` text, `distance_g` text, `distance_v` text, `v_med_m` text, `v_med_km` text, `v_max_m` text, `v_max_km` text, `latitude_s` text, `longitude_s` text, `waiting_s` text);
CREATE TABLE IF NOT EXISTS waiting_situation (`day` text, `car` text, `duration_string` text, `from` text, `to` text, `latitude_s` text, `longitude_s` text, `waiting_s` text);
CREATE TABLE IF NOT EXISTS geozone_situation (`day` text, `car` text, `map` text, `name` text, `type` text, `time` text);
CREATE TABLE IF NOT EXISTS geopoints_situation (`day` text, `car` text, `name` text, `address` text, `time` text, `driver` text, `waiting_string` text, `from` text, `to` text, `latitude_s` text, `longitude_s` text, `waiting_s` text);
CREATE TABLE IF NOT EXISTS conflict_situation (`day` text, `car` text, `driver` text, `time` text, `detailed` text, `explanation` text);

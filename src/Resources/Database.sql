-- Local database of the game (schema, master data and the first town): SimpleSQLManager runs it
-- into the working database Application.persistentDataPath/game.db when that file does not exist.

-- ------------------------------------------------------------------ user tables
create table if not exists tbl_device_id (id integer primary key, device_id text not null default '');

-- category_type = ORMAccess.CategoryType, category_id = ORMAccessMst.MstItemCategory of the row's item (2 food for placed food, else 0)
create table if not exists tbl_user_item (id integer primary key autoincrement, category_type integer not null default 0, category_id integer not null default 0, item_id integer not null default 0, state01 integer not null default 0, state02 integer not null default 0, state03 integer not null default 0, state04 integer not null default 0, state05 integer not null default 0, state06 integer not null default 0, state07 integer not null default 0, state08 integer not null default 0, state09 integer not null default 0, state10 integer not null default 0, use_flag integer not null default 0, name text not null default '');

-- the first town: restaurant, shop, two crop fields, a coin building (kept once the player has them)
insert or ignore into tbl_user_item (id, category_type, category_id, item_id, state01, state02, state03, state05, state06, state07, use_flag) values (1, 3, 0, 1, -212, 106, 0, 1, 0, 0, 0);
insert or ignore into tbl_user_item (id, category_type, category_id, item_id, state01, state02, state03, state05, state06, state07, use_flag) values (2, 8, 0, 1, 212, 106, 0, 1, 0, 0, 0);
insert or ignore into tbl_user_item (id, category_type, category_id, item_id, state01, state02, state03, state05, state06, state07, use_flag) values (3, 6, 0, 1, -106, -212, 0, 1, 0, 0, 0);
insert or ignore into tbl_user_item (id, category_type, category_id, item_id, state01, state02, state03, state05, state06, state07, use_flag) values (4, 6, 0, 1, 106, -212, 1, 1, 0, 0, 0);
insert or ignore into tbl_user_item (id, category_type, category_id, item_id, state01, state02, state03, state05, state06, state07, use_flag) values (5, 2, 0, 1, 0, 318, 0, 1, 60, 60, 0);

-- ------------------------------------------------------------------ master tables
-- category: 1 vegetables, 2 food, 3 fruit (ORMAccessMst.MstItemCategory); time in seconds
drop table if exists mst_item;
create table mst_item (id integer primary key, category integer not null, item_id integer not null, name text not null, time integer not null);
insert into mst_item (id, category, item_id, name, time) values (1, 1, 1, 'Carrot', 60);
insert into mst_item (id, category, item_id, name, time) values (2, 1, 2, 'Cabbage', 120);
insert into mst_item (id, category, item_id, name, time) values (3, 1, 3, 'Tomato', 300);
insert into mst_item (id, category, item_id, name, time) values (4, 1, 4, 'Potato', 600);
insert into mst_item (id, category, item_id, name, time) values (5, 1, 5, 'Corn', 900);
insert into mst_item (id, category, item_id, name, time) values (6, 3, 1, 'Apple', 300);
insert into mst_item (id, category, item_id, name, time) values (7, 3, 2, 'Orange', 600);
insert into mst_item (id, category, item_id, name, time) values (8, 3, 3, 'Grape', 900);
insert into mst_item (id, category, item_id, name, time) values (9, 2, 1, 'Salad', 120);
insert into mst_item (id, category, item_id, name, time) values (10, 2, 2, 'Tomato Soup', 300);
insert into mst_item (id, category, item_id, name, time) values (11, 2, 3, 'Fruit Juice', 300);
insert into mst_item (id, category, item_id, name, time) values (12, 2, 4, 'Vegetable Pie', 900);

-- id = the dish's food item_id, item_id = its mst_item id; need_item_id = mst_item ids; condition_id 2 = sold in the shop for condition_num coins
drop table if exists mst_recipe;
create table mst_recipe (id integer primary key, name text not null, time integer not null, money integer not null, item_id integer not null, condition_id integer not null, condition_num integer not null, need_item_id_1 integer not null, need_item_num_1 integer not null, need_item_id_2 integer not null, need_item_num_2 integer not null, need_item_id_3 integer not null, need_item_num_3 integer not null, need_item_id_4 integer not null, need_item_num_4 integer not null);
insert into mst_recipe values (1, 'Salad', 120, 10, 9, 2, 50, 1, 2, 2, 1, 0, 0, 0, 0);
insert into mst_recipe values (2, 'Tomato Soup', 300, 20, 10, 2, 150, 3, 3, 4, 1, 0, 0, 0, 0);
insert into mst_recipe values (3, 'Fruit Juice', 300, 20, 11, 2, 200, 6, 2, 7, 2, 0, 0, 0, 0);
insert into mst_recipe values (4, 'Vegetable Pie', 900, 50, 12, 2, 400, 4, 2, 5, 2, 1, 1, 0, 0);

-- category: 0 building, 1 tree, 2 decoration, 5 restaurant, 6 shop, 7 post (ORMAccessMst.BuildingCategory); crops have no row
-- create_item_id 1000 = coins, else a mst_item id; money_type 0 = coins; time = seconds to build, create_time = seconds per cycle
drop table if exists mst_building;
create table mst_building (id integer primary key, category integer not null, item_id integer not null, name text not null, entry integer not null, bottom integer not null, size real not null, create_time integer not null, create_item_id integer not null, create_num integer not null, money integer not null, money_type integer not null, time integer not null, reverce integer not null);
insert into mst_building values (1, 0, 1, 'Bakery', 0, 0, 2, 60, 1000, 50, 100, 0, 30, 1);
insert into mst_building values (2, 0, 2, 'Cafe', 0, 0, 2, 300, 1000, 150, 500, 0, 120, 1);
insert into mst_building values (3, 0, 3, 'Flower Shop', 0, 0, 3, 600, 1000, 300, 1200, 0, 600, 1);
insert into mst_building values (4, 1, 1, 'Apple Tree', 1, 0, 1, 300, 6, 3, 50, 0, 0, 1);
insert into mst_building values (5, 1, 2, 'Orange Tree', 1, 0, 1, 600, 7, 3, 80, 0, 0, 1);
insert into mst_building values (6, 1, 3, 'Grape Vine', 1, 0, 1, 900, 8, 3, 120, 0, 0, 1);
insert into mst_building values (7, 2, 1, 'Bench', 1, 1, 1, 0, 0, 0, 20, 0, 0, 1);
insert into mst_building values (8, 2, 2, 'Fountain', 0, 0, 2, 0, 0, 0, 200, 0, 0, 0);
insert into mst_building values (9, 2, 3, 'Flower Bed', 1, 1, 1, 0, 0, 0, 5, 1, 0, 0);
insert into mst_building values (10, 5, 1, 'Restaurant', 0, 0, 2, 0, 0, 0, 0, 0, 0, 1);
insert into mst_building values (11, 6, 1, 'Shop', 0, 0, 2, 0, 0, 0, 0, 0, 0, 1);
insert into mst_building values (12, 7, 1, 'Post Office', 0, 0, 2, 0, 0, 0, 0, 0, 0, 1);

-- order_type: OrderManager.OrderType (0 ItemGet, 3 AddDeco, 5 CoinGet, 6 AddRecipe, -1 no step); need_item_id = mst_item id (-1 any); reward_item_id 1000 coins, 1001 diamonds
drop table if exists mst_order;
create table mst_order (id integer primary key, release_id integer not null, from_animal_id integer not null, hope_text text not null, order_type_1 integer not null, need_item_id_1 integer not null, need_item_num_1 integer not null, shortcut_diamond_1 integer not null, order_type_2 integer not null, need_item_id_2 integer not null, need_item_num_2 integer not null, shortcut_diamond_2 integer not null, order_type_3 integer not null, need_item_id_3 integer not null, need_item_num_3 integer not null, shortcut_diamond_3 integer not null, get_user_exp integer not null, reward_item_id_1 integer not null, reward_item_num_1 integer not null, reward_item_id_2 integer not null, reward_item_num_2 integer not null);
insert into mst_order values (1, 4, 1, 'I would like some carrots.', 0, 1, 3, 1, -1, -1, 0, 0, -1, -1, 0, 0, 10, 1000, 100, 0, 0);
insert into mst_order values (2, 5, 2, 'Please earn some coins.', 5, -1, 3, 1, 0, 2, 2, 1, -1, -1, 0, 0, 10, 1000, 150, 1001, 1);
insert into mst_order values (3, 0, 3, 'I want to try a new dish.', 6, -1, 1, 3, -1, -1, 0, 0, -1, -1, 0, 0, 20, 1000, 200, 0, 0);
insert into mst_order values (4, 0, 1, 'Make me a salad, please.', 0, 9, 2, 2, 0, 6, 3, 1, -1, -1, 0, 0, 30, 1000, 300, 1001, 2);
insert into mst_order values (5, 0, 2, 'The town needs decorations.', 3, -1, 1, 3, 0, 3, 3, 1, 0, 10, 1, 3, 40, 1000, 500, 1001, 3);

drop table if exists mst_cat;
create table mst_cat (id integer primary key, name text not null);
insert into mst_cat values (1, 'Tama');
insert into mst_cat values (2, 'Mike');
insert into mst_cat values (3, 'Kuro');
insert into mst_cat values (4, 'Shiro');
insert into mst_cat values (5, 'Tora');

-- star = stars needed; limits of placed buildings, crops, trees; extended_lv = town extensions allowed
drop table if exists mst_level;
create table mst_level (level integer primary key, star integer not null, building_limit integer not null, crop_limit integer not null, tree_limit integer not null, extended_lv integer not null);
insert into mst_level values (1, 0, 3, 4, 3, 0);
insert into mst_level values (2, 10, 4, 6, 5, 1);
insert into mst_level values (3, 25, 5, 8, 7, 1);
insert into mst_level values (4, 45, 6, 10, 9, 2);
insert into mst_level values (5, 70, 7, 12, 11, 2);
insert into mst_level values (6, 100, 8, 14, 13, 3);

-- what a stage unlocks: recipe 1 = recipe recipe_id
drop table if exists mst_stage_item;
create table mst_stage_item (id integer primary key, stage integer not null, recipe integer not null, recipe_id integer not null);
insert into mst_stage_item values (1, 3, 1, 2);
insert into mst_stage_item values (2, 6, 1, 3);
insert into mst_stage_item values (3, 9, 1, 4);

using System.Collections.Generic;
using SimpleSQL;
using UnityEngine;

namespace ORMAccess
{
	// Reads and writes the user's item rows (table tbl_user_item) of the local database.
	// Buildings: state01/02 position, state03 identity no, state05 State05Type, state06 rest time,
	// state07 max time, state08 mirrored, state09 product. Orders and sales keep their own meaning.
	public class ORMAccessUserItem
	{
		public SimpleSQLManager dbManager;

		public ORMAccessUserItem(SimpleSQLManager dbManager)
		{
			this.dbManager = dbManager;
		}

		// All rows of a category (never null)
		public List<Tbl_User_Item> GetDataItemList(CategoryType categoryType)
		{
			return dbManager.Query<Tbl_User_Item>("select * from tbl_user_item where category_type = ? order by id;", (int)categoryType);
		}

		// The row of an item with the identity no, or null
		public Tbl_User_Item GetDataItemOne(CategoryType categoryType, int itemId, int identityNo = 0)
		{
			List<Tbl_User_Item> list = dbManager.Query<Tbl_User_Item>("select * from tbl_user_item where category_type = ? and item_id = ? and state03 = ? order by id limit 1;", (int)categoryType, itemId, identityNo);
			if (list.Count <= 0)
			{
				return null;
			}
			return list[0];
		}

		// Adds a row and returns how many rows of this item the category holds now
		public int InsertDataItem(CategoryType categoryType, int itemId, int state01, int state02, int state03, int state04, int state05, int state06, int state07, int state08, int state09, int state10, UseFlagType useFlagType)
		{
			dbManager.Execute("insert into tbl_user_item (category_type, category_id, item_id, state01, state02, state03, state04, state05, state06, state07, state08, state09, state10, use_flag, name) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, '');",
				(int)categoryType, (int)(categoryType == CategoryType.Food ? ORMAccessMst.MstItemCategory.food : ORMAccessMst.MstItemCategory.None), itemId, state01, state02, state03, state04, state05, state06, state07, state08, state09, state10, (int)useFlagType);
			return dbManager.Query<Tbl_User_Item>("select * from tbl_user_item where category_type = ? and item_id = ?;", (int)categoryType, itemId).Count;
		}

		// Writes a changed row back
		public void UpdateDataItemOrder(Tbl_User_Item item)
		{
			dbManager.Execute("update tbl_user_item set category_type = ?, category_id = ?, item_id = ?, state01 = ?, state02 = ?, state03 = ?, state04 = ?, state05 = ?, state06 = ?, state07 = ?, state08 = ?, state09 = ?, state10 = ?, use_flag = ?, name = ? where id = ?;",
				item.category_type, item.category_id, item.item_id, item.state01, item.state02, item.state03, item.state04, item.state05, item.state06, item.state07, item.state08, item.state09, item.state10, item.use_flag, item.name ?? string.Empty, item.id);
		}

		// Every row of the user (the town, cats and orders)
		public List<Tbl_User_Item> GetDataItemAll()
		{
			return dbManager.Query<Tbl_User_Item>("select * from tbl_user_item order by id;");
		}

		// Puts the given rows, ids kept, in place of all the user's rows
		public void ReplaceDataItemAll(List<Tbl_User_Item> itemList)
		{
			dbManager.Execute("delete from tbl_user_item;");
			foreach (Tbl_User_Item item in itemList)
			{
				dbManager.Execute("insert into tbl_user_item (id, category_type, category_id, item_id, state01, state02, state03, state04, state05, state06, state07, state08, state09, state10, use_flag, name) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?);",
					item.id, item.category_type, item.category_id, item.item_id, item.state01, item.state02, item.state03, item.state04, item.state05, item.state06, item.state07, item.state08, item.state09, item.state10, item.use_flag, item.name);
			}
		}

		public void UpdateDataState10(CategoryType categoryType, int itemId, int identityNo, int value)
		{
			dbManager.Execute("update tbl_user_item set state10 = ? where category_type = ? and item_id = ? and state03 = ?;", value, (int)categoryType, itemId, identityNo);
		}

		public void UpdateName(CategoryType categoryType, int itemId, int identityNo, string name)
		{
			dbManager.Execute("update tbl_user_item set name = ? where category_type = ? and item_id = ? and state03 = ?;", name, (int)categoryType, itemId, identityNo);
		}

		// Stores the town position (x, y) and the placement state
		public void UpdatePosition(CategoryType categoryType, int itemId, int identityNo, Vector3 pos, State05Type state05Type)
		{
			dbManager.Execute("update tbl_user_item set state01 = ?, state02 = ?, state05 = ? where category_type = ? and item_id = ? and state03 = ?;",
				(int)System.Math.Round(pos.x), (int)System.Math.Round(pos.y), (int)state05Type, (int)categoryType, itemId, identityNo);
		}

		public void UpdateDataItem(CategoryType categoryType, int itemId, int identityNo, UseFlagType useFlagType)
		{
			dbManager.Execute("update tbl_user_item set use_flag = ? where category_type = ? and item_id = ? and state03 = ?;", (int)useFlagType, (int)categoryType, itemId, identityNo);
		}

		public void UpdateOrInsertDataItem(CategoryType categoryType, int itemId, int identityNo, UseFlagType useFlagType)
		{
			if (GetDataItemOne(categoryType, itemId, identityNo) != null)
			{
				UpdateDataItem(categoryType, itemId, identityNo, useFlagType);
			}
			else
			{
				InsertDataItem(categoryType, itemId, 0, 0, identityNo, 0, 0, 0, 0, 0, 0, 0, useFlagType);
			}
		}

		// Stores whether the item is shown mirrored (state08 = 1)
		public void UpdateCityReverce(CategoryType categoryType, int itemId, int identityNo, bool reverce)
		{
			dbManager.Execute("update tbl_user_item set state08 = ? where category_type = ? and item_id = ? and state03 = ?;", reverce ? 1 : 0, (int)categoryType, itemId, identityNo);
		}
	}
}

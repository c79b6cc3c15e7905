using SimpleSQL;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single instance kept across scenes; a static flag, not a reference, marks that one exists, so
/// later copies in loaded scenes are destroyed.
/// </summary>
public class ORMAccessDeviceId : MonoBehaviour
{
	// Đánh dấu đối tượng đã được tạo hay chưa
	private static bool objCreated = false;
	public SimpleSQLManager dbManager = null;

	private void Awake()
	{
		// Nếu chưa tạo thì giữ đối tượng qua các scene và đánh dấu đã tạo, ngược lại hủy bản trùng
		if (!objCreated)
		{
			DontDestroyOnLoad(gameObject);
			objCreated = true;
		}
		else
		{
			Destroy(gameObject);
		}

	}

	/// <summary>
	/// Function thực thiện thêm Device cho trò chơi
	/// </summary>
	/// <param name="deviceId">Device Id</param>
	public void InsertDeviceId(string deviceId)
	{
		if (dbManager == null)
		{
			return;
		}

		// Insert Device Id
		string query = "insert into tbl_device_id (id, device_id) values (1, ?);";
		// Always writes row id 1, so a second insert conflicts with the existing row; use
		// UpdateDeviceId once a value is saved.
		this.dbManager.Execute(query, deviceId);
	}

	/// <summary>
	/// Function thực thiện cập nhật Device cho trò chơi
	/// </summary>
	/// <param name="deviceId">Device Id</param>
	public void UpdateDeviceId(string deviceId)
	{
		if (dbManager == null)
		{
			return;
		}

		// Cập nhật Device Id
		string query = " Update tbl_device_id set device_id = ? where id = 1;";
		// Changes nothing when row 1 has not been inserted yet.
		this.dbManager.Execute(query, deviceId);
	}

	/// <summary>
	/// Function thực thiện lấy Device cho trò chơi
	/// </summary>
	/// <returns>Trả về device_id nếu tồn tại.\n
	/// Hoặc chuỗi rỗng nếu chưa tồn tại.</returns>
	public string GetDeviceId()
	{
		if (dbManager == null)
		{
			return "";
		}

		// Lấy Device Id đã lưu
		string query = " SELECT * FROM tbl_device_id where id = 1;";
		List<tbl_device_id> localDeviceIds = dbManager.Query<tbl_device_id>(query);
		// Only row 1 is queried, so at most one match is read; no row gives an empty string.
		if (localDeviceIds.Count >= 1)
		{
			return localDeviceIds[0].device_id;
		}

		return "";
	}
}

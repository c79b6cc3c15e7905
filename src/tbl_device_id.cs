// Row of the local device id table (tbl_device_id).
public class tbl_device_id
{
	public string device_id { get; set; }
}

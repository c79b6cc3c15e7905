using System;

// Sale row sent by the server (URL.LoadMstSale); public fields, as the reply is mapped by field name.
[Serializable]
public class Mst_Sale
{
	public int id;
	// 1 = city, 2 = other scene
	public int scene;
	// SaleManager.ConditionsType
	public int conditions_1;
	public int conditions_1_num;
	public int conditions_2;
	public int conditions_2_num;
	public int before;
	public int after;
	public int sales_img;
	// seconds
	public int sale_time;
	// 1 = force show
	public int forcing;
	public DateTime end_time;
	// "category_itemNo_num,..."
	public string item_info;
}

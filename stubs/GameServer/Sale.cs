// Plain stand-in for the game's web server: one row of its sale list (LoadMstSale), fields named as
// the client's Mst_Sale reads them.
using System;

namespace GameServer
{
	public class Sale
	{
		public int id;
		public int scene;
		public int conditions_1;
		public int conditions_1_num;
		public int conditions_2;
		public int conditions_2_num;
		public int before;
		public int after;
		public int sales_img;
		public int sale_time;
		public DateTime end_time;
		public int forcing;
		public string item_info = "";
	}
}

// Plain stand-in for the game's web server: one wheel game setting row (LoadWheelGameList), fields
// named as the client's WheelGame.WebData reads them.
namespace GameServer
{
	public class WheelGameRow
	{
		public int id;
		public int category;
		public int state01;
		public int state02;
		public int state03;
		public string data = "";
		public string time = "";
	}
}

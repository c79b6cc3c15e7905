// Plain stand-in for the game's web server: one request on the post office board, or one
// delivery / thank-you letter waiting for a device (fields named as the client's ReceiveData reads them).
namespace GameServer
{
	public class PostItem
	{
		public int requestId;
		public int mstId;
		public int slotId;
		public int diamond;
		public int coin;
		public string userName = "";
		public int iconId = 1;

		// the device that asked (board), or that sent it (delivery / letter)
		public string deviceId;
		// board only: the device that filled the request, null while open
		public string helperDeviceId;
	}
}

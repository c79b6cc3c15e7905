// Plain stand-in for the game's web server: one invite reward tier (LoadInviteRewardList), fields
// named as the client's InviteManager.RewardList reads them.
namespace GameServer
{
	public class InviteReward
	{
		public int id;
		public int invite_needed_num;
		public int present_cat_id;
		public int present_id;
		public int present_volume;
		public string description = "";
		public string description_en = "";
	}
}

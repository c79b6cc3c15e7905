// Master level row (mst_level): stars needed and what the level allows.
public class Mst_Level
{
	public int level { get; set; }
	public int star { get; set; }
	public int building_limit { get; set; }
	public int crop_limit { get; set; }
	public int tree_limit { get; set; }
	public int extended_lv { get; set; }
}

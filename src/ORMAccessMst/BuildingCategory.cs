namespace ORMAccessMst
{
	// Building categories of the master buildings (mst_building.category).
	// The names are lower case because they build sprite and object names.
	public enum BuildingCategory
	{
		building = 0,
		tree = 1,
		decoration = 2,
		crop = 3,
		food = 4,
		restaurant = 5,
		shop = 6,
		post = 7,
		house = 8,
	}
}

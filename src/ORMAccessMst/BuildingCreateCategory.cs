namespace ORMAccessMst
{
	// What a building category produces, numbered in step with BuildingCategory
	// (FurnitureManager casts one into the other to pick the flag sprite "flag_<name>").
	public enum BuildingCreateCategory
	{
		coin = 0,
		fruit = 1,
		none = 2,
		vegetables = 3,
		food = 4,
		restaurant = 5,
		shop = 6,
		post = 7,
		house = 8,
	}
}

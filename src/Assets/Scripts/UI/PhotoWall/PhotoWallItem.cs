// upgrade kinds of a photo wall, in the order of PhotoWallManager's grade arrays (DollhouseUI: 0 doll, 1 furniture, 2 wall)
public enum PhotoWallItem
{
	Doll,
	Furniture,
	Wall
}

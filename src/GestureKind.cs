/// <summary>
/// Thirteen gesture kinds numbered explicitly from 1, so the default value 0 matches no member.
/// </summary>
public enum GestureKind
{
	Drag = 1,
	Mask = 2,
	Recognize = 3,
	Erase = 4,
	LineLink = 5,
	PhysicsLine = 6,
	Dig = 7,
	MultiTouch = 8,
	DragRotate = 9,
	SlingShot = 10,
	LinkPoint = 11,
	BranchChoice = 12,
	SlotCode = 13
}

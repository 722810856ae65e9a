/// <summary>
/// Declares a parameterless callback type and the enums shared across the game; nothing here runs,
/// and each enum counts up from zero in declaration order unless values are assigned, so an unset
/// field holds the first member.
/// </summary>
public delegate void UnlockDelegate();

public enum AllignType { All, X, Y}

public enum ActionType { Down, Up, Click, Hold }

public enum BodyPart
{
	Upper,
	Lower,
	Full
}

public enum ConditionType
{
	None,
	Flu,
	BrokenArm,
	BrokenLeg,
	BrokenHead,
	TeethAche,
	BrokenArmRight,
	BrokenLegRight
}

public enum BabyEmotion
{
	Idle,
	Smile,
	Open,
	Eat,
}

public enum UnlockType
{
	Unlock_floor1,
	Unlock_floor2,
	Unlock_floor3,
	Unlock_floor4,
	Unlock_all
}

public enum ZLayer
{
	Idle,
	Selected,
	ForeGround,
	Elevator
}


public enum ServerRequestState
{
	Initial,
	Completed,
	Error
}

public enum DropSoundType
{
	/// <summary>
	/// Null comes first, so a field of this type that was never set holds Null.
	/// </summary>
	Null, Drop, Glass, Clothes, Metal, Wood, Clay, Plastic, Metal2, Shoes, Virdulys, Ball, Hantelis, Ramentai, Paper, Bones, Kibiras, Vata, PaperNew, Vezimelis, Lateksas
}

public enum PickSoundType
{
	/// <summary>
	/// Members continue over two lines; inserting one shifts the integer value of every later
	/// member, so integers already stored would map to different names.
	/// </summary>
	Null, Pick, Glass, Clothes, Metal, Wood, Clay, Plastic, Hand, Metal2, Shampoo, Spray, Shake, Shock, HanteliaiDu, Hantelis,
	Ramentai, Itvarai, Paper, Blanknotas, Viduriai, Sirdis, Kepenys, Plauciai, Skrandis, Bones, Kibiras, Vata, PaperNew, Vezimelis, Lateksas, Miau
}

public enum CustomSoundType
{
	Null, CurtainsOpen, CurtainsClose, DoorsOpen, DoorsClose, SnapSound, WaterPliupt, Bling, Trash, ATM, CashOpen, CashClose, Water, Shampoo, Coffee, Vending,
	CashBeep, LightOn, LightOff, Svarstykles, RobotClick, RobotExtend, RobotContract, JoystickDown, JoystickUp, RadioClick, PaperSnap, TermometrasOn, TermometrasJam,
	CarHit, Perdzia1, Perdzia2, Perdzia3, Bubbles, Nosis1, Nosis2, Nosis3, GiftOpen
}

public enum ExpressionType
{
	Neutral,
	Smile,
	Open,
	Eat,
	Laugh,
	Wow,
	Mad,
	Drink,
	Talk,
	Breath,
	Shut
}

public enum SubscribeState
{
	NoInternet,
	BadEmail,
	Sending,
	Subscribed,
	Done
}

public enum GameOSType
{
	Android, iOS, iOSFree
}

public enum ParticleType
{
	ClothesWear, MagicDust, MagicDustRed, WaterEffect, PackOpen, GiftOpen
}

public enum MountType
{
	Hat, Glasses, Beard, Shoes, Necklace, RightHand, LeftHand, BothHands, Instrument, Body, LeftLeg, RightLeg, Tooth, Gloves, Mouth, Ears
}

public enum IronSourceBannerSize
{
	/// <summary>
	/// Values start at 1, so default(IronSourceBannerSize) is 0 and matches no named member;
	/// referencing the obsolete TABLET_BANNER draws a compiler warning.
	/// </summary>
	BANNER = 1, LARGE_BANNER = 2, RECTANGLE_BANNER = 3, [System.Obsolete]TABLET_BANNER = 4, SMART_BANNER = 5
}

public enum IronSourceBannerPosition
{
	/// <summary>
	/// This also starts at 1, so its zero default has no name.
	/// </summary>
	TOP = 1, BOTTOM = 2
}

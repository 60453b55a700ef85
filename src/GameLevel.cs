/// <summary>
/// The game's levels and screens; Gnog.Utility.GameLevelToLevelName gives each one's scene.
/// </summary>
public enum GameLevel
{
	_NOT_SET,
	IntroGarage,
	TitleScreenBasic,
	LevelSelectCarousel,
	ArLvlSelCarousel,
	Candy,
	Elevator,
	ForestCabin,
	ForestLog,
	NightBedroom,
	Science,
	Shuttle,
	Synth,
	WaterSub
}

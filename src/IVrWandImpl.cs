/// <summary>
/// A VR wand's platform part (TactileVrControls, ViveWandControls), which GenericVrWandControls
/// drives. Nothing calls through it yet, so it names no members.
/// </summary>
public interface IVrWandImpl
{
}
